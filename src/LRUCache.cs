/*
 * Fixed-capacity cache that keeps entries in a doubly linked list ordered by most recent use and a
 * dictionary mapping each key to its node. Set and TryGetValue move the touched node to the head,
 * and inserting into a full cache evicts the tail. ContainsKey does not change the order.
 */
using System.Collections.Generic;

public class LRUCache <TKey,TVal>
{
	private class Node {
		public Node Next { get; set; }
		public Node Prev { get; set; }
		public TKey Key { get; set; }
		public TVal Val { get; set; }
	}
	private readonly Dictionary <TKey, Node> dict;
	private readonly int capa;
	private Node head;
    private Node tail;
	
    public LRUCache(int capa) {
        this.capa = capa;
        this.dict = new Dictionary <TKey, Node>();
        this.head = null;
        this.tail = null;
    }
	
    /// <summary>
    /// With capacity 2, Set(a), Set(b) and Set(c) evict a, leaving c then b. Updating an existing
    /// key keeps the count and only refreshes its position.
    /// </summary>
    public void Set(TKey key, TVal val) {
        Node node;
        if (!dict.TryGetValue(key, out node)) {
            node = new Node{ Key = key, Val = val};
            if (dict.Count == capa) {
                dict.Remove(tail.Key);
                tail = tail.Prev;
                if (tail != null) {
                    tail.Next = null;
                }
            }
            dict.Add(key, node);
        } else {
            node.Val = val;
        }
        MoveToHead(node);
        if (tail == null) {
            tail = head;
        }
    }

    public bool TryGetValue(TKey key, out TVal val) {
		val = default(TVal);
        Node node;
        if (!dict.TryGetValue(key, out node)) {
            return false;
        }
        MoveToHead(node);
		val = node.Val;
        return true;
	}
	
    /// <summary>
    /// Unlinks the node, puts it in front of head and, if it was the tail, makes its predecessor
    /// the new tail. Reading b from c, b makes b the head and c the tail.
    /// </summary>
    private void MoveToHead(Node node) {
        if (node == head || node == null) {
            return;
        }
        Node next = node.Next, prev = node.Prev;
        if (next != null) {
            next.Prev = node.Prev;
        }
        if (prev != null) {
            prev.Next = node.Next;
        }
        node.Prev = null;
        node.Next = head;
        if (head != null) {
            head.Prev = node;
        }
        head = node;
        if (tail == node) {
            tail = prev;
        }
    }
	
    public bool ContainsKey(TKey key) {
        return dict.ContainsKey(key);
    }
} 
