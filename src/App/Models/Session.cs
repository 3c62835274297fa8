/*
 * Gathers a session's state: user id, a ContactInfo, retry and limit counters, a linked list of
 * Slot3 steps, a Frame context, start and end values and a token string. The copy constructor
 * behind Clone clones the ContactInfo and the Frame, which in turn clones its Size3D style, and
 * copies the steps list shallowly. A cloned Session therefore owns its geometry and context but
 * shares each Slot3 with the source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Session : ICloneable, IBinaryPacket {
        private int userId;
        /// <summary>
        /// Created eagerly so Geometry is non-null until a caller sets null; the copy constructor
        /// calls Clone on it without a check.
        /// </summary>
        private ContactInfo geometry = new ContactInfo();
        private int attempts;
        private int retries;
        /// <summary>
        /// Holds Slot3 objects that any clone shares by reference.
        /// </summary>
        private System.Collections.Generic.LinkedList<Slot3> steps = new System.Collections.Generic.LinkedList<Slot3>();
        private Frame context = new Frame();
        private int mode;
        private long started;
        private int timeout;
        private int budget;
        /// <summary>
        /// Attempts, Retries, Budget and Limit are independent ints; nothing here counts them up or
        /// compares them.
        /// </summary>
        private int limit;
        private string sessionToken = string.Empty;
        private long ended;
        
        public Session() {}
        
        public Session(Session source) {
            userId = source.userId;
            // Copying runs in field order, so a null Geometry throws NullReferenceException before
            // any later field is copied and no copy is returned.
            geometry = ((ContactInfo) (source.geometry.Clone()));
            attempts = source.attempts;
            retries = source.retries;
            steps = new System.Collections.Generic.LinkedList<Slot3>(source.steps);
            // Goes through Frame's copy constructor, so the copy's Context.Style is a separate
            // Size3D as well.
            context = ((Frame) (source.context.Clone()));
            mode = source.mode;
            started = source.started;
            timeout = source.timeout;
            budget = source.budget;
            limit = source.limit;
            // The token string is copied as is, so both sessions carry the same token value.
            sessionToken = source.sessionToken;
            ended = source.ended;
        }
        
        public int UserId {
            get {
                return userId;
            }
            set {
                userId = value;
            }
        }
        
        public ContactInfo Geometry {
            get {
                return geometry;
            }
            set {
                geometry = value;
            }
        }
        
        public int Attempts {
            get {
                return attempts;
            }
            set {
                attempts = value;
            }
        }
        
        public int Retries {
            get {
                return retries;
            }
            set {
                retries = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Slot3> Steps {
            get {
                return steps;
            }
            set {
                steps = value;
            }
        }
        
        public Frame Context {
            get {
                return context;
            }
            set {
                context = value;
            }
        }
        
        public int Mode {
            get {
                return mode;
            }
            set {
                mode = value;
            }
        }
        
        public long Started {
            get {
                return started;
            }
            set {
                started = value;
            }
        }
        
        public int Timeout {
            get {
                return timeout;
            }
            set {
                timeout = value;
            }
        }
        
        public int Budget {
            get {
                return budget;
            }
            set {
                budget = value;
            }
        }
        
        public int Limit {
            get {
                return limit;
            }
            set {
                limit = value;
            }
        }
        
        public string SessionToken {
            get {
                return sessionToken;
            }
            set {
                sessionToken = value;
            }
        }
        
        public long Ended {
            get {
                return ended;
            }
            set {
                ended = value;
            }
        }
        
        public virtual object Clone() {
            Session copy = new Session(this);
            return copy;
        }
    }
}
