using System;
using System.Collections;
using System.Text;

namespace Daltatia.SipAPI.Util {
    /**
     * Generic list object to be used by parser. This is an abstract
     * class only subclasses of which can be instantiated. This is used
     * as a container of SIP Generic Objects and provides default
     * add(), first(), next() methods.
     */
    [Serializable]
    public abstract class GenericObjectList : ArrayList {
        // please arrange constants in lexicographic order
        protected const string SEMICOLON = ";";

        protected const string COLON = ":";

        protected const string COMMA = ",";

        protected const string SLASH = "/";

        protected const string SP = " ";

        protected const string EQUALS = "=";

        protected const string STAR = "*";

        protected const string NEWLINE = "\r\n";

        protected const string RETURN = "\n";

        protected const string LESS_THAN = "<";

        protected const string GREATER_THAN = ">";

        protected const string AT = "@";

        protected const string DOT = ".";

        protected const string QUESTION = "?";

        protected const string POUND = "#";

        protected const string AND = "&";

        protected const string LPAREN = "(";

        protected const string RPAREN = ")";

        protected const string DOUBLE_QUOTE = "\"";

        protected const string QUOTE = "'";

        protected const string HT = "\t";

        protected const string PERCENT = "%";

        // Indentation paramtere. This is useful for printing the
        // string with appropriate indentation.
        protected int indentation;

        // The list name is helpfull in parsing lists. The parsing
        // check is made after the list name. These should be set in
        // the constructors of the derived class.
        protected string listName;

        // spearator for this list.
        protected string separator;
        
        // the class of objects in this list.
        protected Type myClass;
        
        // The iterator noted by current postion of the list that is being
        // iterated over
        private IEnumerator myListIterator;

        // Need to keep the string rep since this is bidirectional parser
        private string stringRep;

        protected string getIndentation() {
            string retval = "";

            for (int i = 0; i < indentation; i++) {
                retval += " ";
            }

            return retval;
        }

        /// <summary>
        /// Only parser objects and parser lists count as cloneable, and other element types are
        /// excluded.
        /// </summary>
        protected static bool isCloneable(Object obj) {
            return obj is GenericObject || obj is GenericObjectList;
        }

        public static bool isMySubclass(Type other) {
            try {
                return typeof(GenericObjectList).IsAssignableFrom(other);
            } catch (Exception ex) {
                InternalErrorHandler.handleException(ex);
            }

            return false;
        }

        /**
         * return true/false based on whether list is empty or not.
         *
         * @since v1.0
         */
        public bool isEmpty() {
            return Count == 0;
        }

        /// <summary>
        /// The copy has the same separator, element type and list name as the original, but no
        /// elements.
        /// </summary>
        public virtual Object clone() {
            Type mycl = this.GetType();

            Object retval = null;
            try {
                retval = Activator.CreateInstance(mycl);
            } catch (Exception ex) {
                InternalErrorHandler.handleException(ex);
            }

            // If CreateInstance fails and the handler returns, retval is null and the next line
            // throws.
            GenericObjectList gobj = ((GenericObjectList)retval);
            gobj.Clear();
            gobj.separator = separator;
            gobj.myClass = myClass;
            gobj.listName = listName;
            return retval;
        }

        /** Get the class name of the type of objects in this list.
         * This is needed for the equals and matching methods so they can
         * cast the Generic Object to the right type if its not parametrizable.
         *
         * @return the class of the GenericObjects in this list.
         */
        public virtual Type getMyClass() {
            return myClass;
        }

        /** Set the class name of the type of objects in this list.
         * This is needed for the equals and matching methods so they can
         * cast the Generic Object to the right type if its not parametrizable.
         *
         * @param cl the class of the GenericObjects in this list.
         */
        public virtual void setMyClass(Type cl) {
            myClass = cl;
        }

        /**
         * Creates new GenericList
         * @since v1.0
         */
        protected GenericObjectList() {
            // A new list joins its elements with a comma unless setSeparator is called.
            listName = null;
            stringRep = "";
            separator = COMMA;
        }

        /** Creates new GenericList with a given list name.
         * @param lname is the name of the list
         *
         * @since v1.0
         */
        protected GenericObjectList(String lname) : this() {
            listName = lname;
        }

        /** Creates new GenericList with a listName and name of the class of
         * the elements that
         * are added to this
         * @param lname name of the list.
         * @param classname name of elements that are stored in this list.
         */
        protected GenericObjectList(String lname, String classname) : this(lname) {
            try {
                // An unknown class name leaves myClass null. The first added element then fixes
                // the element type.
                myClass = Type.GetType(classname);

            } catch (Exception ex) {
                InternalErrorHandler.handleException(ex);
            }
        }

        /** Creates new GenericList and insert the class for the objects that
        * are stored in this list.
        * @param lname name of the list.
        * @param objclass the class of the elements that this list holds.
        */
        protected GenericObjectList(String lname, Type objclass)
            : this(lname) {
            myClass = objclass;
        }

        /**
         * Return the next element of the given iterator.
         *
         * @param iterator current iterator that we want to increment to the
         * next.
         *
         * return null if next is empty.
         *
         * @since v1.0
         */
        public virtual GenericObject next(IEnumerator iterator) {
            // The caller's enumerator is advanced. InvalidOperationException, raised when the list
            // changes during iteration, ends the walk with null instead of propagating.
            try {
                if (iterator.MoveNext()) {
                    return (GenericObject)iterator.Current;
                }

                return null;
            } catch (InvalidOperationException) {
                return null;
            }
        }

        /**
         * return the first GenericObject in the list.
         *
         * return the first GenericObject.
         */
        public virtual GenericObject first() {
            // This starts a new shared cursor, and the following next() calls continue from it.
            myListIterator = GetEnumerator();
            myListIterator.Reset();
            if (myListIterator.MoveNext()) {
                return (GenericObject)myListIterator.Current;
            } else {
                return null;
            }
        }

        /** Return the next element from the list based on the value of the
         * current
         * state of the list's iterator.
         *
         * return the next GenericObject.
         */
        public virtual GenericObject next() {
            // Without a previous first() call, next() starts at the beginning. Because of this,
            // the first call to next() returns element 0.
            if (myListIterator == null) {
                myListIterator = GetEnumerator();
                myListIterator.Reset();
            }

            if (myListIterator.MoveNext()) {
                return (GenericObject)myListIterator.Current;
            } else {
                // Clearing the cursor at the end means the next call to next() starts over from
                // the first element.
                myListIterator = null;
                return null;
            }

        }

        /** Concatenate this list with another list.
         * This is used  when an application wishes to build a single list and
        * messages arrive with several list items that have been constructed
        * as several lists. e.g. when an application wishes to extract all
        * record route headers as a single list, but this is sent across
        * different list items in actual messages.
        * @param objList the list to concatenate with this one.
        */
        protected void concatenate(GenericObjectList objList) {
            concatenate(objList, false);
        }

        /**
         * Concatenate this list head down with another list.
         *
         * @param objList object list
         * @param topFlag
         */
        protected void concatenate(GenericObjectList objList, bool topFlag) {
            // When topFlag is true, the other list's elements are placed before the existing ones
            // and keep their own order.
            if (!topFlag) {
                AddRange(objList);
            } else {
                InsertRange(0, objList);
            }
        }

        /**
         * getter for the iterator
         */
        public IEnumerator getIterator() {
            return GetEnumerator();
        }
      
        /**
         * Append a string to the string buffer with appropriate indentation.
         *
         * @param a String to append to the string buffer.
         */
        private void sprint(string s) {
            if (s == null) {
                stringRep += getIndentation();
                stringRep += "null";
                return;
            }

            // The indentation rules match GenericObject.sprint, with the same open and close
            // tokens.
            if (s.Equals(LESS_THAN) || s.Equals("]")) {
                indentation--;
            }

            stringRep += getIndentation();
            stringRep += s;
            stringRep += "\r" + "\n";

            if (s.Equals(GREATER_THAN) || s.Equals("[")) {
                indentation++;
            }
        }

        /** StatefullAdd method to add an object to this list. Stateful
         * here means that we remember the first object added to the list.
         * This method keeps trqack of the class in each member of
         * the list. It looks at the first object added to the list and
         * then remembers it as the type of the object in the list.
         *
         * @param obj is the container/Generic Object to add to this list.
         *
         * @since v1.0
         */
        public bool add(Object obj) {
            // The first element added fixes myClass, and later elements must be assignable to it.
            // A mismatch throws ArgumentException, while a read-only or fixed-size list returns
            // false.
            try {
                if (myClass == null) {
                    myClass = obj.GetType();
                    base.Add(obj);
                } else {
                    Type x = obj.GetType();

                    if (!myClass.IsAssignableFrom(x)) {
                        throw new ArgumentException("Cannot add to list " + listName + " "
                            + x.Name
                            + " not type of " + myClass.Name);
                    }

                    base.Add(obj);
                }

                return true;
            } catch (NotSupportedException) {
                return false;

            }

        }

        /// <summary>
        /// The same type rule as add applies, but the element is inserted at index 0. A null
        /// argument throws on GetType.
        /// </summary>
        public void addFirst(Object objToAdd) {
            if (myClass == null) {
                myClass = objToAdd.GetType();
            }
            Type x = objToAdd.GetType();
            if (!myClass.IsAssignableFrom(x)) {
                throw new ArgumentException("Cannot add to list " + listName + " "
                    + x.Name
                    + " not type of " + myClass.Name);
            }
            Insert(0, objToAdd);
        }

        /** StatefullAdd method to add an object to this list. Stateful
         * here means that we remember the first object added to the list.
         * This method keeps trqack of the class in each member of
         * the list. It looks at the first object added to the list and
         * then remembers it as the type of the object in the list.
         *
         * @param obj is the container/Generic Object to add to this list.
         *
         * @since v1.0
         */
        protected void add(GenericObject obj) {
            if (myClass == null) {
                myClass = obj.GetType();
                base.Add(obj);
            } else {
                Type x = obj.GetType();

                if (!myClass.IsAssignableFrom(x)) {
                    throw new ArgumentException("Cannot add to list " + listName + " "
                        + x.Name
                        + " not type of " + myClass.Name);
                }

                base.Add(obj);
            }
        }
        /**
         * Return encoded version of the object.
         *
         * @return an encoded version of the list.
         */
        public virtual string encode() {
            // An empty list encodes as an empty string, with no separator. Two elements encode as
            // "a" + separator + "b", for example "a,b".
            if (Count == 0) {
                return "";
            }
            StringBuilder buffer = new StringBuilder();
            IEnumerator it = GetEnumerator();
            if (it.MoveNext()) {
                object obj = it.Current;
                // Parser objects use their canonical encoding, and other elements use ToString.
                if (obj is GenericObject) {
                    GenericObject g = (GenericObject)obj;
                    buffer.Append(g.encode());
                } else {
                    buffer.Append(obj.ToString());
                }
                while (it.MoveNext()) {
                    buffer.Append(separator);
                    obj = it.Current;
                    if (obj is GenericObject) {
                        GenericObject g = (GenericObject)obj;
                        buffer.Append(g.encode());
                    } else {
                        buffer.Append(obj.ToString());
                    }
                }
            }
            return buffer.ToString();
        }

        /**
         * @return the string representation.
         */
        public override String ToString() {
            return encode();
        }

        /** Set the separator value
         *
         * @param sep value to set to the separator.
         */
        public void setSeparator(string sep) {
            this.separator = sep;
        }

        /** Compares two GenericObjectLists for content equality. This
         * checks that every element of each list has an equal element
         * in the other list.
         *
         * @param other the other list to compare to
         *
         * @return true if the lists carry the same content.
         *
         * @since v1.0
         */
        public override bool Equals(Object other) {
            // Lists of different runtime types are never equal, and neither is a null argument.
            if (other == null || !GetType().Equals(other.GetType())) {
                return false;
            }

            GenericObjectList that = (GenericObjectList)other;

            if (Count != that.Count) {
                return false;
            }
            IEnumerator i = GetEnumerator();
            IEnumerator j = null;

            // Order is ignored here. Each element only needs an equal element somewhere in the
            // other list, and the check is done in both directions. With duplicates, [a,a,b] and
            // [a,b,b] pass this check because the counts match.
            while (i.MoveNext()) {
                Object element = i.Current;

                j = that.GetEnumerator();
                bool found = false;
                while (j.MoveNext() && !found) {
                    Object element1 = j.Current;
                    if (element.Equals(element1)) {
                        found = true;
                    }
                }
                if (!found) return false;
            }
            j = that.GetEnumerator();

            while (j.MoveNext()) {
                Object element = j.Current;
                i = GetEnumerator();
                bool found = false;
                while (i.MoveNext() && !found) {
                    Object element1 = i.Current;
                    if (element.Equals(element1)) {
                        found = true;
                    }
                }
                if (!found) return false;
            }
            return true;
        }

        /** Return a hashcode value for the object.
         */
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
