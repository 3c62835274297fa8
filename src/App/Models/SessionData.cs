/*
 * Holds per-session int ids and settings, a long login time and four lists, as get/set properties
 * without validation. Clone goes through the copy constructor, which copies scalars and builds a
 * new List for each list field. features, holding ints, becomes fully independent. timings, tracks
 * and badges keep sharing their TimedValue, TagListGroup and LevelList elements with the source.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: SessionData
    public class SessionData: System.ICloneable, IBinaryPacket
    {
        public SessionData()
        {}

        /// <summary>
        /// other and its four list properties must be non-null; otherwise the dereference or the
        /// List copy constructor throws.
        /// </summary>
        public SessionData(SessionData other)
        {
            userId = other.userId;
            serverId = other.serverId;
            loginTime = other.loginTime;
            platform = other.platform;
            locale = other.locale;
            sessionLength = other.sessionLength;
            revision = other.revision;
            features = new System.Collections.Generic.List<int>(other.features);
            // TimedValue objects are shared: TimedValue.Clone exists but is not called, so setting
            // Ticks on copy.Timings[0] also changes the source.
            timings = new System.Collections.Generic.List<TimedValue>(other.timings);
            // Tracks nest TagListGroup over TagList over int, and none of those levels is copied,
            // so copy.Tracks[0][0].Add(1) shows up in the source too.
            tracks = new System.Collections.Generic.List<TagListGroup>(other.tracks);
            // Each LevelList is shared, so only adding or removing whole LevelLists stays private
            // to the copy.
            badges = new System.Collections.Generic.List<LevelList>(other.badges);
        }

        private System.Collections.Generic.List<int> features = new System.Collections.Generic.List<int>();

        private System.Collections.Generic.List<TimedValue> timings = new System.Collections.Generic.List<TimedValue>();

        private System.Collections.Generic.List<TagListGroup> tracks = new System.Collections.Generic.List<TagListGroup>();

        private System.Collections.Generic.List<LevelList> badges = new System.Collections.Generic.List<LevelList>();

        private int userId;

        private int serverId;

        /// <summary>
        /// loginTime is the only long scalar here; the int sessionLength tops out at 2147483647 in
        /// whatever unit callers use.
        /// </summary>
        private long loginTime;

        private int platform;

        private int locale;

        private int sessionLength;

        private int revision;

        public int UserId
        {
            get
            {
                return userId;
            }

            set
            {
                userId = value;
            }
        }

        public int ServerId
        {
            get
            {
                return serverId;
            }

            set
            {
                serverId = value;
            }
        }

        public long LoginTime
        {
            get
            {
                return loginTime;
            }

            set
            {
                loginTime = value;
            }
        }

        public int Platform
        {
            get
            {
                return platform;
            }

            set
            {
                platform = value;
            }
        }

        public int Locale
        {
            get
            {
                return locale;
            }

            set
            {
                locale = value;
            }
        }

        public int SessionLength
        {
            get
            {
                return sessionLength;
            }

            set
            {
                sessionLength = value;
            }
        }

        public int Revision
        {
            get
            {
                return revision;
            }

            set
            {
                revision = value;
            }
        }

        /// <summary>
        /// The getter exposes the live list and the setter stores the given reference, so mutation
        /// through Features changes this instance directly.
        /// </summary>
        public System.Collections.Generic.List<int> Features
        {
            get
            {
                return features;
            }

            set
            {
                features = value;
            }
        }

        public System.Collections.Generic.List<TimedValue> Timings
        {
            get
            {
                return timings;
            }

            set
            {
                timings = value;
            }
        }

        public System.Collections.Generic.List<TagListGroup> Tracks
        {
            get
            {
                return tracks;
            }

            set
            {
                tracks = value;
            }
        }

        public System.Collections.Generic.List<LevelList> Badges
        {
            get
            {
                return badges;
            }

            set
            {
                badges = value;
            }
        }

        /// <summary>
        /// Virtual; the caller casts the returned object back to SessionData.
        /// </summary>
        public virtual object Clone()
        {
            SessionData copy = new SessionData(this);
            return copy;
        }
    }
    #endregion
}
