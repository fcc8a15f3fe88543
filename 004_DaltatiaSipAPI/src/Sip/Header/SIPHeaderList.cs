/*
 * Groups several SIP headers of one element class under a single header name and renders them
 * either as one comma-joined line or as separate headers. Storage and class checks are delegated
 * to the wrapped SIPObjectList hlist, and most members, including the ICollection ones, forward
 * straight to it. encode picks the rendering. For Record-Route, disposition type, content type,
 * content encoding and any ExtensionHeaderList, it concatenates each member's own encode output.
 * Otherwise it writes the list's name, a colon and encodeBody. next() without an argument reads
 * hlist's own iteration position, which removeAll drives through first() and next().
 */
using Daltatia.SipAPI.Util;
using System;
using System.Collections;
using System.Text;
namespace Daltatia.SipAPI.Sip.Header
{
    public class SIPHeaderList : SIPHeader, ICollection, IEnumerable
    {
        /// <summary>
        /// Backing store for every member. A list passed to the first constructor is kept by
        /// reference, not copied, so changes made through either reference are visible to both.
        /// </summary>
        protected SIPObjectList hlist;

        public int Count
        {
            get { return hlist.Count; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public SIPHeaderList(SIPObjectList hl, string hname)
            : base(hname)
        {
            hlist = hl;
        }

        /// <summary>
        /// The backing list gets a null list name; hName is used only as this header's name.
        /// </summary>
        public SIPHeaderList(string hName) : base(hName)
        {
            hlist = new SIPObjectList(null);
        }

        /// <summary>
        /// The header name doubles as the backing list's name, and objclass fixes the element class
        /// that concatenate and lastIndexOf compare against.
        /// </summary>
        public SIPHeaderList(Type objclass, string hname)
            : base(hname)
        {
            hlist = new SIPObjectList(hname, objclass);
        }

        public SIPHeaderList(string classname, string hname)
            : base(hname)
        {
            hlist = new SIPObjectList(hname, classname);
        }

        public virtual bool add(Object objectToAdd)
        {
            return hlist.add(objectToAdd);
        }

        public void addFirst(Object obj)
        {
            hlist.addFirst(obj);
        }

        /// <summary>
        /// When top is true the header goes to the front through addFirst; otherwise it is appended
        /// through add.
        /// </summary>
        public void add(SIPHeader sipheader, bool top)
        {
            if (top)
            {
                addFirst(sipheader);
            }
            else
            {
                add(sipheader);
            }
        }

        /// <summary>
        /// Both lists must report the same element class by Type.Equals. A mismatch throws
        /// ArgumentException naming both classes before anything is moved. The top flag is passed
        /// to the backing list unchanged.
        /// </summary>
        public void concatenate(SIPHeaderList other, bool top)
        {
            if (!hlist.getMyClass().Equals(other.hlist.getMyClass()))
            {
                throw new ArgumentException("Cannot Concatenate " + hlist.getMyClass().Name + " with " + other.hlist.getMyClass().Name);
            }
            hlist.concatenate(other.hlist, top);
        }

        public void concatenate(SIPHeaderList other)
        {
            concatenate(other, false);
        }

        public override string encode()
        {
            // An empty list still yields the header name followed by a line end, with no colon and
            // no body.
            if (hlist.isEmpty())
            {
                return headerName + Gen.EOL;
            }

            StringBuilder encoding = new StringBuilder();

            var headerNameName = headerName;
            // These names, and any ExtensionHeaderList, are written as separate headers: each
            // member's own encode output is appended in order, so no shared name or comma appears.
            if (headerNameName.Equals(SIPHeader.RECORD_ROUTE) ||
                headerNameName.Equals(SIPHeader.DISPOSITION_TYPE) ||
                headerNameName.Equals(SIPHeader.CONTENT_TYPE) ||
                headerNameName.Equals(SIPHeader.CONTENT_ENCODING) ||
                this is ExtensionHeaderList)
            {
                IEnumerator iterator = hlist.GetEnumerator();
                while (iterator.MoveNext())
                {
                    SIPHeader sipHeader = (SIPHeader) iterator.Current;
                    encoding.Append(sipHeader.encode());
                }

                return encoding.ToString();
            }
            // All other names produce a single line of the form name, COLON, comma-joined bodies,
            // EOL.
            return headerName + Gen.COLON + encodeBody() + Gen.EOL;
        }

        /// <summary>
        /// Returns one fully encoded string per member, in list order. Each element is cast to
        /// SIPHeader, so a non-header element throws InvalidCastException.
        /// </summary>
        public ArrayList getHeadersAsEncodedStrings()
        {
            ArrayList retval = new ArrayList();
            IEnumerator iterator = hlist.GetEnumerator();
            while (iterator.MoveNext())
            {
                SIPHeader sipHeader = (SIPHeader)iterator.Current;
                retval.Add(sipHeader.encode());
            }

            return retval;
        }

        public SIPObject first()
        {
            return (SIPObject) hlist.first();
        }

        /// <summary>
        /// Returns null for a missing or empty backing list instead of throwing; getLast follows
        /// the same rule for the final element.
        /// </summary>
        public virtual SIPHeader getFirst()
        {
            if (hlist == null || hlist.isEmpty())
            {
                return null;
            }
            return (SIPHeader) hlist[0];
        }

        public virtual SIPHeader getLast()
        {
            if (hlist == null || hlist.isEmpty())
            {
                return null;
            }
            return (SIPHeader)hlist[hlist.Count - 1];
        }

        public Type getMyClass()
        {
            return hlist.getMyClass();
        }

        public bool isEmpty()
        {
            return hlist.isEmpty();
        }

        public IEnumerator listIterator()
        {
            return hlist.GetEnumerator();
        }

        public IEnumerator GetEnumerator()
        {
            return hlist.GetEnumerator();
        }

        public SIPObjectList getHeaderList()
        {
            return hlist;
        }

        /// <summary>
        /// Uses the backing list's internal position, the same one that first() and removeAll move.
        /// </summary>
        public SIPObject next()
        {
            return (SIPObject) hlist.next();
        }

        public SIPObject next(IEnumerator iterator)
        {
            return (SIPObject) hlist.next(iterator);
        }

        /// <summary>
        /// Matches only the exact runtime type cl, not subclasses. Matches are gathered first and
        /// removed in a second pass, so removals do not disturb the first/next walk. The walk ends
        /// at the first null returned by next.
        /// </summary>
        public void removeAll(Type cl)
        {
            ArrayList toRemove = new ArrayList();
            SIPHeader sh = (SIPHeader)hlist.first();
            while (sh != null)
            {
                if (sh.GetType().Equals(cl))
                {
                    toRemove.Add(sh);
                }
                sh = (SIPHeader)hlist.next();
            }
            
            IEnumerator iterator = toRemove.GetEnumerator();
            while (iterator.MoveNext())
            {
                SIPHeader sipHeader = (SIPHeader)iterator.Current;
                hlist.Remove(sipHeader);
            }
        }

        /// <summary>
        /// Does nothing on an empty list; removeLast follows the same rule.
        /// </summary>
        public void removeFirst()
        {
            if (hlist.Count != 0)
                hlist.RemoveAt(0);
        }

        public void removeLast()
        {
            if (hlist.Count != 0)
                hlist.RemoveAt(hlist.Count - 1);
        }

        /// <summary>
        /// Returns true only when obj was present and removed. An empty list returns false without
        /// searching.
        /// </summary>
        public bool remove(SIPHeader obj)
        {
            if (hlist.Count == 0)
            {
                return false;
            }
            if (hlist.Contains(obj))
            {
                hlist.Remove(obj);
                return true;
            }
            return false;
        }

        protected void setMyClass(Type cl)
        {
            hlist.setMyClass(cl);
        }

        /// <summary>
        /// The target must be one-dimensional and hold Count items from index onward. Example: with
        /// array length 5 and index 2, a Count of 3 fits but 4 throws ArgumentException. An index
        /// equal to the array length is rejected even when the list is empty.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (array.Rank != 1 || ((index >= array.Length) || (Count > (array.Length - index))))
            {
                throw new ArgumentException("Not enough space for copying: " + this.Count + " at ");
            }

            for (int i = 0; i < Count; i++)
            {
                array.SetValue(hlist[i], index + i);
            }
        }

        public int indexOf(GenericObject gobj)
        {
            return hlist.IndexOf(gobj);
        }

        public void add(int index, SIPHeader sipHeader)
        {
            hlist.Insert(index, sipHeader);
        }

        /// <summary>
        /// Equal only to an object of the same runtime type whose backing list is the same
        /// reference or compares equal through SIPObjectList.Equals.
        /// </summary>
        public override bool Equals(Object other)
        {
            if (other == null || !GetType().Equals(other.GetType()))
            {
                return false;
            }
            SIPHeaderList shl = (SIPHeaderList) other;
            if (hlist == shl.hlist)
            {
                return true;
            }
            if (hlist == null)
            {
                return false;
            }
            return hlist.Equals(shl.hlist);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public int size()
        {
            return hlist.Count;
        }

        /// <summary>
        /// A list returns null here, as the single-value headers in this document do.
        /// </summary>
        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }

        /// <summary>
        /// Joins the member bodies with a COMMA between each pair: three members give body1, COMMA,
        /// body2, COMMA, body3. The first MoveNext happens before the loop so a separator is
        /// written only between members. encode reaches this only after checking that the list is
        /// not empty.
        /// </summary>
        protected internal override string encodeBody()
        {
            var encoding = new StringBuilder();
            IEnumerator enumerator = listIterator();
            enumerator.MoveNext();
            while (true)
            {
                SIPHeader curheader = (SIPHeader) enumerator.Current;
                encoding.Append(curheader.encodeBody());
                if (!enumerator.MoveNext())
                {
                    break;
                }
                encoding.Append(Gen.COMMA);
            }
            return encoding.ToString();
        }

        /// <summary>
        /// Returns the same text as encode.
        /// </summary>
        public string toString()
        {
            return encode();
        }

        public void add(int position, object headerToAdd)
        {
            hlist.Insert(position, headerToAdd);
        }

        public void clear()
        {
            hlist.Clear();
        }

        public bool contains(object header)
        {
            return hlist.Contains(header);
        }

        public object get(int index)
        {
            return hlist[index];
        }

        public int indexOf(object obj)
        {
            return hlist.IndexOf(obj);
        }

        public IEnumerator iterator()
        {
            return hlist.GetEnumerator();
        }

        /// <summary>
        /// Returns -1 without searching when an element class is set and obj's exact type differs
        /// from it. When no class is set, any object is searched.
        /// </summary>
        public int lastIndexOf(object obj)
        {
            if (getMyClass() != null && !obj.GetType().Equals(getMyClass()))
                return -1;
            return hlist.LastIndexOf(obj);
        }
    }
}
