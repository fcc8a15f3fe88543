/*
 * Specializes GenericObjectList for SIP objects. The constructors take a list name and,
 * optionally, the element class as a Type or as a class-name string. The add, addFirst and
 * concatenate overloads accept only SIPObject or SIPObjectList arguments and then forward to the
 * base class. first and next cast the base result to SIPObject, so a stored element of another
 * type throws InvalidCastException there, while a null result passes through as null.
 */
using Daltatia.SipAPI.Util;
using System;
using System.Collections;
namespace Daltatia.SipAPI.Sip.Header
{
    public class SIPObjectList : GenericObjectList
    {
        public SIPObjectList(String lname)
            : base(lname)
        {
        }

        public SIPObjectList(String lname, Type cname)
            : base(lname, cname)
        {
        }

        public SIPObjectList(String lname, String cname) : base(lname, cname)
        {
        }

        public SIPObjectList()
        {
        }

        public void add(SIPObject obj)
        {
            base.add(obj);
        }

        public void addFirst(SIPObject obj)
        {
            base.addFirst(obj);
        }

        public void concatenate(SIPObjectList otherList)
        {
            base.concatenate(otherList);
        }

        public void concatenate(SIPObjectList otherList, bool topFlag)
        {
            base.concatenate(otherList, topFlag);
        }

        public override GenericObject first()
        {
            return (SIPObject) base.first();
        }

        public override Type getMyClass()
        {
            return base.getMyClass();
        }

        public override GenericObject next()
        {
            return (SIPObject) base.next();
        }

        public override GenericObject next(IEnumerator li)
        {
            return (SIPObject) base.next(li);
        }

        public override void setMyClass(Type cl)
        {
            base.setMyClass(cl);
        }
    }
}
