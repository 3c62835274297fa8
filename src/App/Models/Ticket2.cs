/*
 * Holds a ticket's number, priority, subject, body and status, copied field by field by the copy
 * constructor that Clone calls. All fields are ints or immutable strings, so a clone can be
 * changed without touching its source.
 */
using System;
namespace App.Models {
    public class Ticket2 : ICloneable, IBinaryPacket {
        private int number;
        private int priority;
        private string subject = string.Empty;
        private string body = string.Empty;
        /// <summary>
        /// Status and Priority are plain ints; no allowed values or transitions are checked here.
        /// </summary>
        private int status;
        
        public Ticket2() {}
        
        /// <summary>
        /// Copies in declaration order with no checks, so a source with Number 0 and empty strings
        /// yields an equally empty copy.
        /// </summary>
        public Ticket2(Ticket2 source) {
            number = source.number;
            priority = source.priority;
            subject = source.subject;
            body = source.body;
            status = source.status;
        }
        
        public int Number {
            get {
                return number;
            }
            set {
                number = value;
            }
        }
        
        public int Priority {
            get {
                return priority;
            }
            set {
                priority = value;
            }
        }
        
        public string Subject {
            get {
                return subject;
            }
            set {
                subject = value;
            }
        }
        
        public string Body {
            get {
                return body;
            }
            set {
                body = value;
            }
        }
        
        public int Status {
            get {
                return status;
            }
            set {
                status = value;
            }
        }
        
        /// <summary>
        /// Returns object; callers cast to Ticket2.
        /// </summary>
        public virtual object Clone() {
            Ticket2 copy = new Ticket2(this);
            return copy;
        }
    }
}
