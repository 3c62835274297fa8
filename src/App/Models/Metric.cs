/*
 * Holds five numbers, three ints and two longs, and copies each one in the copy constructor that
 * Clone calls, so a clone never shares state with its source.
 */
using System;
namespace App.Models {
    public class Metric : ICloneable, IBinaryPacket {
        private int alpha;
        private int beta;
        /// <summary>
        /// Gamma and Epsilon are long while the rest are int, so values beyond int range fit only
        /// in those two fields.
        /// </summary>
        private long gamma;
        private int delta;
        private long epsilon;
        
        public Metric() {}
        
        /// <summary>
        /// Each field is assigned in turn with no arithmetic between them; e.g. a source with Alpha
        /// 2 and Gamma 5000000000 yields a copy with the same two values.
        /// </summary>
        public Metric(Metric source) {
            alpha = source.alpha;
            beta = source.beta;
            gamma = source.gamma;
            delta = source.delta;
            epsilon = source.epsilon;
        }
        
        public int Alpha {
            get {
                return alpha;
            }
            set {
                alpha = value;
            }
        }
        
        public int Beta {
            get {
                return beta;
            }
            set {
                beta = value;
            }
        }
        
        public long Gamma {
            get {
                return gamma;
            }
            set {
                gamma = value;
            }
        }
        
        public int Delta {
            get {
                return delta;
            }
            set {
                delta = value;
            }
        }
        
        public long Epsilon {
            get {
                return epsilon;
            }
            set {
                epsilon = value;
            }
        }
        
        public virtual object Clone() {
            Metric copy = new Metric(this);
            return copy;
        }
    }
}
