/*
 * Holds a row and a column, copied by the copy constructor that Clone calls; the clone is
 * independent.
 */
using System;
namespace App.Models {
    public class Pivot2 : ICloneable, IBinaryPacket {
        /// <summary>
        /// Both default to 0 and accept any int, negatives included.
        /// </summary>
        private int row;
        private int column;
        
        public Pivot2() {}
        
        public Pivot2(Pivot2 source) {
            row = source.row;
            column = source.column;
        }
        
        public int Row {
            get {
                return row;
            }
            set {
                row = value;
            }
        }
        
        public int Column {
            get {
                return column;
            }
            set {
                column = value;
            }
        }
        
        public virtual object Clone() {
            Pivot2 copy = new Pivot2(this);
            return copy;
        }
    }
}
