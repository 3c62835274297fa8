/*
 * Holds hop and cost counts and a linked list of LayoutItem tiles; the copy constructor behind
 * Clone copies both ints and gives the copy a new list over the same LayoutItem objects.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Route : ICloneable, IBinaryPacket {
        /// <summary>
        /// Hops is stored apart from tiles.Count; nothing here keeps them equal.
        /// </summary>
        private int hops;
        private int cost;
        private System.Collections.Generic.LinkedList<LayoutItem> tiles = new System.Collections.Generic.LinkedList<LayoutItem>();
        
        public Route() {}
        
        public Route(Route source) {
            hops = source.hops;
            cost = source.cost;
            // Tiles keep their order in the copy; the copy can reorder its list freely while the
            // items themselves stay shared.
            tiles = new System.Collections.Generic.LinkedList<LayoutItem>(source.tiles);
        }
        
        public int Hops {
            get {
                return hops;
            }
            set {
                hops = value;
            }
        }
        
        public int Cost {
            get {
                return cost;
            }
            set {
                cost = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<LayoutItem> Tiles {
            get {
                return tiles;
            }
            set {
                tiles = value;
            }
        }
        
        public virtual object Clone() {
            Route copy = new Route(this);
            return copy;
        }
    }
}
