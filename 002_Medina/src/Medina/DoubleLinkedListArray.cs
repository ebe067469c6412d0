/*
 * Stores values in a doubly linked chain of private Node objects between head and tail references,
 * and exposes it like an array through zero-based positions. The indexer, Insert, Remove and Swap
 * each find their node by walking forward from head and counting steps, so their cost grows with
 * the index. Count also walks the whole chain. These methods and Add keep head and tail in step
 * with the links: both are null when the list is empty, head has no Previous and tail has no Next.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Medina
{
    /// <summary>
    /// Nodes store no position; an item's index is just its number of Next steps from head, so
    /// inserting or removing shifts every later index implicitly.
    /// </summary>
    public class DoubleLinkedListArray<T> : IEnumerable<T> 
    {
        /// <summary>
        /// First node, or null when the list is empty; Insert, Remove and Swap replace it when the
        /// node they touch has no Previous.
        /// </summary>
        private Node head;
        /// <summary>
        /// Last node, or null when empty; Add appends after it without walking the chain.
        /// </summary>
        private Node tail;

        public DoubleLinkedListArray()
        {
            head = null;
            tail = null;
        }
        public DoubleLinkedListArray(DoubleLinkedListArray<T> original)
        {
            if (original == null) throw new ArgumentNullException("original", "Expecting non-null original to values");
            // Adds every value to a chain of new nodes, so later link changes in either list leave
            // the other untouched; reference-type values themselves are shared.
            Clear();
            foreach (T value in original.HeadToTail) Add(value);
        }
         
        public int Count
        {
            get
            {
                // Not cached: each read walks every node, e.g. three nodes take three loop steps
                // and return 3, and an empty list returns 0.
                int i = 0;
                Node temp = head;
                while (temp != null)
                {
                    temp = temp.Next;
                    i++;
                }
                return i;
            }
        }
        public IEnumerator<T> GetEnumerator()
        {
            Node temp = head;
            while (temp != null)
            {
                // Values are yielded lazily, one node at a time, as the caller iterates.
                yield return temp.Value;
                temp = temp.Next;
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerable<T> HeadToTail
        {
            // Returns the list itself, so iterating it runs GetEnumerator from head.
            get { return this; }
        }

        public IEnumerable<T> TailToHead
        {
            get
            {
                Node temp = tail;
                while (temp != null)
                {
                    yield return temp.Value;
                    temp = temp.Previous;
                }
            }
        }

        public T this[int i]
        {
            get
            {
                Node temp = head;
                int counter = 0;
                // Negative indices are rejected up front; the walk stops at null, so index 3 on a
                // three-item list reaches null and throws.
                if (i < 0) throw new ArgumentOutOfRangeException("i", "Expecting non-negative index value " + i.ToString());
                while (temp != null && counter < i)
                {
                    counter++;
                    temp = temp.Next;
                }
                if (temp == null) throw new ArgumentOutOfRangeException("i", "index value of '" + i.ToString() + "' is not within array of size " + Count.ToString());
                return temp.Value;
            }
            set
            {
                Node temp = head;
                int counter = 0;
                // Same walk as the getter; an index at or past the end throws, and building the
                // message walks the list again through Count.
                while (temp != null && counter < i)
                {
                    counter++;
                    temp = temp.Next;
                }
                if (temp == null) throw new ArgumentOutOfRangeException("i", "index value of '" + i.ToString() + "' is not within array of size " + Count.ToString());
                temp.Value = value;
            }
        }

        public void Add(T t)
        {
            Node temp = new Node(t);
            // The first node becomes both head and tail.
            if (head == null)
            {
                temp.Previous = null;
                temp.Next = null;
                head = temp;
                tail = temp;
            }
            else
            {
                temp.Next = null;
                temp.Previous = tail;
                tail.Next = temp;
                tail = temp;
            }
        }
        public void Insert(T t, int index)
        {
            Node temp = new Node(t);
            Node prev = head;
            int counter = 0;
            // Stops on the node now at index, which the new node goes in front of; e.g. Insert(x,
            // 1) on A B C stops at B and gives A x B C.
            while (prev != null && counter < index)
            {
                prev = prev.Next;
                counter++;
            }
            // An index equal to or past Count appends exactly as Add does, including on an empty
            // list.
            if (prev == null)
            {
                if (head == null)
                {
                    temp.Previous = null;
                    temp.Next = null;
                    head = temp;
                    tail = temp;
                }
                else
                {
                    temp.Next = null;
                    temp.Previous = tail;
                    tail.Next = temp;
                    tail = temp;
                }
                return;

            }
            temp.Previous = prev.Previous;
            temp.Next = prev;
            // No predecessor means prev was head, so the new node becomes head.
            if (prev.Previous == null)
            {
                head = temp;
                prev.Previous = temp;
            }
            else
            {
                // The old predecessor is relinked before prev.Previous is overwritten, because
                // that field is the only path to it.
                prev.Previous.Next = temp;
                prev.Previous = temp;
            }
        }
        public void Remove(int index)
        {
            int counter = 0;
            Node temp = head;
            if (index < 0) throw new ArgumentOutOfRangeException("index", "index value out of range for array: " + index.ToString());
            while (temp != null && counter < index)
            {
                temp = temp.Next;
                counter++;
            }

            // An index equal to or past Count finds no node and throws.
            if (temp == null) throw new ArgumentOutOfRangeException("index", "index value '" + index.ToString() + "' is not within array of size " + Count.ToString() + ".");
            // Unlinks the node by bridging its neighbours; removing head moves head to the next
            // node.
            if (temp.Previous == null)
            {
                head = temp.Next;
            }
            else
                temp.Previous.Next = temp.Next;
            // Removing tail moves tail back; a single-node list ends with both head and tail null.
            // There is no next node to update, hence the return.
            if (temp.Next == null)
            {
                tail = temp.Previous;
                return;
            }
            temp.Next.Previous = temp.Previous;
        }
        public void Swap(int indexA, int indexB)
        {
            int counter = 0;

            if (indexA < 0) throw new ArgumentOutOfRangeException("indexA", "index value out of range for array: " + indexA.ToString());
            if (indexB < 0) throw new ArgumentOutOfRangeException("indexB", "index value out of range for array: " + indexB.ToString());

            if (indexB == indexA) throw new ArgumentException("same index value");

            int i_min, i_max;
            if (indexA > indexB)
            {
                i_min = indexB;
                i_max = indexA;
            }
            else
            {
                i_min = indexA;
                i_max = indexB;
            }


            Node minInstance = null;
            Node maxInstance = null;
            Node temp = head;
            // One pass finds both nodes; since i_min < i_max, the minimum is already set when the
            // loop stops on finding the maximum.
            while (maxInstance == null && temp != null)
            {
                if (counter == i_min) minInstance = temp;
                if (counter == i_max) maxInstance = temp;
                temp = temp.Next;
                counter++;
            }

            if (maxInstance == null) throw new ArgumentOutOfRangeException("Index values out of bounds " + indexA.ToString() + "," + indexB.ToString() + " is not within array of size " + Count.ToString() + ".");


            // The original neighbours are saved because the rewiring below overwrites the fields
            // they come from.
            Node previous_minval = minInstance.Previous;
            Node next_minval = minInstance.Next;
            Node previous_maxval = maxInstance.Previous;
            Node next_maxval = maxInstance.Next;

            maxInstance.Previous = minInstance.Previous;
            // When the nodes are adjacent, min's old Next is max itself, so max must point back at
            // min. Without this case max would link to itself.
            if (next_minval == maxInstance)
            {
                maxInstance.Next = minInstance;
            }
            else
            {
                maxInstance.Next = minInstance.Next;
            }

            if (head == minInstance)
            {
                head = maxInstance;
            }
            else
            {
                maxInstance.Previous.Next = maxInstance;
            }

            // Never null: maxInstance.Next is either min or min's old successor, and both lie
            // before max's old position.
            maxInstance.Next.Previous = maxInstance;

            // Adjacent case: swapping A B C D at 1 and 2 gives C.Next = B and B.Previous = C,
            // producing A C B D.
            if (previous_maxval == minInstance)
            {
                minInstance.Previous = maxInstance;
            }
            else
            {
                minInstance.Previous = previous_maxval;
            }

            minInstance.Next = next_maxval;
            // Never null, because it is either max or max's old predecessor, and max was never
            // head.
            minInstance.Previous.Next = minInstance;
            // If max was tail, min takes its place and min.Next is null, so it returns before
            // dereferencing it.
            if (tail == maxInstance)
            {
                tail = minInstance;
                return;
            }
            minInstance.Next.Previous = minInstance;
            return;

        }
        /// <summary>
        /// Copies the values front to back into a new array.
        /// </summary>
        public T[] ToArray()
        {
            // Count walks the chain once to size the array, and the loop below walks it again to
            // copy.
            T[] array = new T[Count];
            int i = 0;
            foreach (T value in HeadToTail) array[i++] = value;
            return array;
        }

        public void Clear()
        {
            // Dropping both ends empties the list; the old nodes still link to each other but can
            // no longer be reached from it.
            head = null;
            tail = null;
        }

        /// <summary>
        /// Holds one value and its two links; Next is null on the tail and Previous is null on the
        /// head.
        /// </summary>
        private class Node
        {
            private Node nextval;
            private Node prevval;
            private T val;
            public Node(T tval)
            {
                nextval = null;
                prevval = null;
                val = tval;
            }
            public Node Next
            {
                get
                {
                    return nextval;
                }
                set
                {
                    nextval = value;
                }
            }
            public Node Previous
            {
                get
                {
                    return prevval;
                }
                set
                {
                    prevval = value;
                }
            }
            public T Value
            {
                get
                {
                    return val;
                }
                set
                {
                    val = value;
                }
            }

        }

    }

}
