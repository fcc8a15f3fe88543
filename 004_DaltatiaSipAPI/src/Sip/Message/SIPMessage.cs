using Daltatia.SipAPI.Sip.Header;
using Daltatia.SipAPI.Sip.Parser;
using Daltatia.SipAPI.Util;
using System;
using System.Collections;
using System.Text;

namespace Daltatia.SipAPI.Sip.Message
{
    public abstract class SIPMessage : MessageObject
    {
        /// <summary>
        /// Holds raw header lines that failed to parse; these are not written by encode.
        /// </summary>
        protected ArrayList unrecognizedHeaders;

        /// <summary>
        /// List of SIPHeader.
        /// </summary>
        protected ArrayList headers;

        protected From from;
        protected To to;
        protected Diversion diversion;
        protected Identity identity;
        protected ReferBy referBy;
        protected CSeq cSeq;
        protected CallID callId;
        protected ContentLength contentLength;
        protected MaxForwards maxForwards;
        /// <summary>
        /// At most one of these three body fields is set by the setters.
        /// </summary>
        private string messageContent;
        private byte[] messageContentBytes;
        private object messageContentObject;
        /// <summary>
        /// Lower-cased header name to the stored header or header list. Every entry in headers
        /// should have one here.
        /// </summary>
        private Hashtable nameTable = null;

        public abstract string getDialogId(bool isServerTransaction);

        public abstract string getFirstLine();

        public abstract void setSIPVersion(string sipVersion);

        public abstract string getSIPVersion();

        public abstract override string ToString();

        /// <summary>
        /// Classifies by runtime type only, and both list and single forms are listed where a
        /// header can repeat.
        /// </summary>
        public static bool isRequestHeader(SIPHeader sipHeader)
        {
            return sipHeader is AlertInfo
                || sipHeader is InReplyTo
                || sipHeader is Authorization
                || sipHeader is MaxForwards
                || sipHeader is UserAgent
                || sipHeader is Priority
                || sipHeader is ProxyAuthorization
                || sipHeader is ProxyRequire
                || sipHeader is ProxyRequireList
                || sipHeader is Route
                || sipHeader is RouteList
                || sipHeader is Subject;
        }

        public static bool isResponseHeader(SIPHeader sipHeader)
        {
            return sipHeader is ErrorInfo
                || sipHeader is ProxyAuthenticate
                || sipHeader is Server
                || sipHeader is Unsupported
                || sipHeader is RetryAfter
                || sipHeader is Warning
                || sipHeader is WWWAuthenticate;
        }

        /// <summary>
        /// Get the message as an ArrayList of encoded strings. This is used for
        /// implementing an optimized TCP transport.
        /// </summary>
        ///
        public virtual ArrayList getMessageAsEncodedStrings()
        {
            ArrayList retval = new ArrayList();
            // Locks headers so that another thread using the same lock cannot change the list
            // during iteration. List headers are expanded into one string per entry.
            lock (headers)
            {
                IEnumerator it = headers.GetEnumerator();
                while (it.MoveNext())
                {
                    SIPHeader nextHeader =
                        (SIPHeader)it.Current;
                    if (nextHeader is SIPHeaderList)
                    {

                        SIPHeaderList sipHeaderList = (SIPHeaderList)(object)nextHeader;
                        retval.AddRange(sipHeaderList.getHeadersAsEncodedStrings());
                    }
                    else
                    {
                        retval.Add((object)nextHeader.encode());
                    }
                }
            }
            return retval;
        }

        /**
         * Encode this message as a string.
         *
         * @return String containing the encoded message.
         */
        public override string encode()
        {
            StringBuilder encoding = new StringBuilder();
            lock (headers)
            {
                IEnumerator it = headers.GetEnumerator();
                while (it.MoveNext())
                {
                    SIPHeader nextHeader = (SIPHeader)it.Current;
                    if (!(nextHeader is ContentLength))
                    {
                        encoding.Append(nextHeader.encode());
                    }
                }
            }

            // Encoding throws if Content-Length has been removed through removeHeader, because
            // contentLength is then null.
            encoding.Append(contentLength.encode()).Append(Gen.EOL);

            // Content section.
            if (messageContentObject != null)
            {
                string content = getContent().ToString();
                encoding.Append(content);
            }
            else if (messageContent != null || messageContentBytes != null)
            {
                string content = null;
                try
                {
                    if (messageContent != null)
                    {
                        content = messageContent;
                    }
                    else
                    {
                        content = Encoding.UTF8.GetString(messageContentBytes);
                    }
                }
                catch (Exception ex)
                {
                    content = "";
                }

                encoding.Append(content);
            }
            return encoding.ToString();
        }

        /// <summary>
        /// Encode the message as a byte array.
        /// </summary>
        ///
        public virtual byte[] encodeAsBytes()
        {
            StringBuilder encoding = new StringBuilder();
            IEnumerator it = headers.GetEnumerator();
            while (it.MoveNext())
            {
                SIPHeader nextHeader = (SIPHeader)it.Current;
                if (!(nextHeader is ContentLength))
                {
                    encoding.Append(nextHeader.encode());
                }
            }

            encoding.Append(contentLength.encode()).Append(Gen.EOL);
            byte[] retbytes = null;
            // getRawContent encodes string and object bodies in the Content-Type charset, so the
            // bytes that follow the headers match what that header declares.
            byte[] body = this.getRawContent();
            if (body != null)
            {
                byte[] msgBytes = null;
                try
                {
                    msgBytes = Encoding.UTF8.GetBytes(encoding.ToString());
                }
                catch (Exception ex)
                {
                    InternalErrorHandler.handleException(ex);
                }
                // The headers and body are copied into one buffer, header bytes first and then the
                // body, in a single array sized to hold both.
                retbytes = new byte[msgBytes.Length + body.Length];
                Array.Copy(msgBytes, 0, retbytes, 0, msgBytes.Length);
                Array.Copy(body, 0, retbytes, msgBytes.Length, body.Length);
            }
            else
            {
                try
                {
                    retbytes = Encoding.UTF8.GetBytes(encoding.ToString());
                }
                catch (Exception ex)
                {
                    // Should not happen.
                    InternalErrorHandler.handleException(ex);
                }
            }
            return retbytes;

        }


        /// <summary>
        /// Every message starts with a Content-Length of 0. This ensures contentLength is never
        /// null after construction, which the body setters depend on.
        /// </summary>
        public SIPMessage()
        {
            unrecognizedHeaders = new ArrayList();
            headers = new ArrayList();
            nameTable = new Hashtable();
            // Attach a dummy content length
            // header that will be rewritten later.
            try
            {
                // Header lists are created empty and nameTable starts empty, so this attach always
                // takes the first-header path.
                attachHeader(new ContentLength(0), false);
            }
            catch (Exception ex)
            {
            }
        }

        private void setHeaderLow(SIPHeader sipHeaderLowCased)
        {
            SIPHeader header = sipHeaderLowCased;
            if (header == null)
            {
                throw new System.ArgumentException("null arg!");
            }
            // Same as setHeader, but without removing first or replacing the index entry, so an
            // existing single header of this name is kept.
            try
            {
                if (header is SIPHeaderList && ((SIPHeaderList)(object)header).isEmpty())
                {
                    return;
                }
                attachHeader(header, false, false);
            }
            catch (SIPDuplicateHeaderException ex)
            {
            }
        }

        /// <summary>
        /// Replace a header in the existing message. Or adds it if it is not there
        /// USE WITH CAUTION - MAY HAVE THE UNDESIRABLE SIDE EFFECT OF REPLACING ALL
        /// HEADERS OF THE SAME NAME (EG REMOVING ALL EXISTING ROUTE HEADERS BEFORE
        /// CALLING THIS WITH A ROUTE HEADER ARGUMENT).
        /// </summary>
        public void setHeader(SIPHeader sipHeader)
        {
            SIPHeader header = sipHeader;
            if (header == null)
            {
                throw new System.ArgumentException("null arg!");
            }
            try
            {
                // An empty list is ignored and the existing headers are left as they are, so an
                // empty list cannot be used to clear a header name.
                if (header is SIPHeaderList && ((SIPHeaderList)(object)header).isEmpty())
                {
                    return;
                }
                removeHeader(header.getHeaderName());
                attachHeader(header, true, false);
            }
            catch (SIPDuplicateHeaderException ex)
            {
                // Should never happen.
                InternalErrorHandler.handleException(ex);
            }
        }

        /// <summary>
        /// Attach an ICollection of headers.
        /// </summary>
        /// <param name="headers"></param>
        public void setHeaders(ICollection headers)
        {
            IEnumerator li = headers.GetEnumerator();
            while (li.MoveNext())
            {
                SIPHeader header = (SIPHeader)li.Current;
                try
                {
                    // Each header is attached without replacement. Duplicates of single headers
                    // are dropped silently, except Content-Length, whose value is copied.
                    attachHeader(header, false);
                }
                catch (SIPDuplicateHeaderException ex)
                {
                }
            }
        }

        /// <summary>
        /// Attach a header to the message, replacing an existing header of the
        /// same name if replaceflag is set.
        /// </summary>
        /// <param name="h"></param>
        /// <param name="replaceflag"></param>
        ///
        public void attachHeader(SIPHeader h, bool replaceflag)
        {
            attachHeader(h, replaceflag, false);
        }


        /// <summary>
        /// Attach a header to this SIP Message. Assume that the client knows what
        /// they are doing and ensure that there is only a single header when the
        /// attached header is a singleton.
        /// </summary>
        /// <param name="header">header to add to the attachment point.</param>
        /// <param name="replaceFlag">flag that indicates that a replacement should be done.</param>
        /// <param name="top">attach at the top of an existing header list if set.</param>
        public void attachHeader(SIPHeader header, bool replaceFlag, bool top)
        {
            if (header == null)
            {
                throw new ArgumentNullException("bad Header");
            }
            SIPHeader sipHeader;
            SIPHeaderList sipHeaderList = header.getSIPHeaderList();

            //  If this is a header list, add it to an existing header list.
            if (sipHeaderList != null)
            {
                sipHeaderList.add(header);
                sipHeader = sipHeaderList;
            }
            else
            {
                sipHeader = header;
            }
            SIPHeader existingSipHeader;
            if (replaceFlag)
            {
                // Replacement only clears the name index. Entries in the headers list are expected
                // to have been removed by the caller, as setHeader does before it calls this
                // method.
                nameTable.Remove(header.getName().ToLower());
            }
            else if (nameTable.ContainsKey(header.getName().ToLower()) &&
                !(sipHeader is SIPHeaderList))
            {
                //only content-length will just set it like this.
                if (sipHeader is ContentLength)
                {
                    try
                    {
                        ContentLength cl = (ContentLength)(object)header;
                        contentLength.setContentLength(cl.getContentLength());
                    }
                    catch (ArgumentException ex)
                    {
                        // Cannot happen.
                    }
                }
                return;
            }

            // Any header list already attached under this name is taken out of the headers list
            // here. The code below either puts the merged list back or leaves the existing list
            // object in nameTable to absorb the new entries.
            existingSipHeader = getHeader(header.getName());
            if (existingSipHeader != null)
            {
                for (int i = 0; i < headers.Count; i++)
                {
                    if (((SIPHeader)headers[i]).Equals(existingSipHeader))
                    {
                        headers.RemoveAt(i);
                    }
                }
            }

            // getHeader is asked again because the loop above may have removed the old entry from
            // headers, while nameTable still decides whether this name counts as new.
            if (getHeader(header.getName()) == null)
            {
                // This is the first header of this type.
                // Add it to the hash table.
                nameTable[header.getName().ToLower()] = sipHeader;
                headers.Add(sipHeader);
            }
            else if (sipHeader is SIPHeaderList)
            {
                SIPHeaderList myList =
                    (SIPHeaderList)nameTable[header.getName().ToLower()];
                if (myList != null)
                {
                    // A list header of a name that already has a list is merged into the stored
                    // list rather than appended to headers, so the stored list object stays the
                    // single entry for that name in both collections; top decides whether the new
                    // entries go before or after the existing ones.
                    myList.concatenate((SIPHeaderList)(object)sipHeader, top);
                }
                else
                {
                    nameTable.Add(sipHeader.getName().ToLower(), sipHeader);
                }
            }
            else
            {
                nameTable.Add(sipHeader.getName().ToLower(), sipHeader);
            }

            /*
             *  Do some special processing for header
             *  types that upper layers access directly.
             */
            if (sipHeader is From)
            {
                from = (From)(object)sipHeader;
            }
            else if (sipHeader is Diversion)
            {
                diversion = (Diversion)(object)sipHeader;
            }
            else if (sipHeader is Identity)
            {
                identity = (Identity)(object)sipHeader;
            }
            else if (sipHeader is ReferBy)
            {
                referBy = (ReferBy)(object)sipHeader;
            }
            else if (sipHeader is ContentLength)
            {
                contentLength = (ContentLength)(object)sipHeader;
            }
            else if (sipHeader is To)
            {
                to = (To)(object)sipHeader;
            }
            else if (sipHeader is CSeq)
            {
                cSeq = (CSeq)(object)sipHeader;
            }
            else if (sipHeader is CallID)
            {
                callId = (CallID)(object)sipHeader;
            }
            else if (sipHeader is MaxForwards)
            {
                maxForwards = (MaxForwards)(object)sipHeader;
            }
        }

        /**
        * Removes specified header. Skips if null. Could cause null references
        * if multiple instances of the header were present but this is okay.
        * @param headerName -- name of the header to remove.
        */
        public void removeHeader(string headerName, bool top)
        {

            // Name lookup is case-insensitive because nameTable keys are lower-cased when headers
            // are attached.
            SIPHeader sipHeader = (SIPHeader)nameTable[headerName.ToLower()];
            if (sipHeader == null)
                return;
            if (sipHeader is SIPHeaderList)
            {
                SIPHeaderList shl = (SIPHeaderList)(object)sipHeader;
                // Remove top-most
                if (top)
                    shl.removeFirst();
                else
                    shl.removeLast();

                if (shl.isEmpty())
                {
                    //remove sipHeader from headers vector
                    for (int i = 0; i < headers.Count; i++)
                    {
                        if (((SIPHeader)headers[i]).getName().ToUpper().Equals(
                                headerName.ToUpper()))
                        {
                            headers.RemoveAt(i);
                        }
                    }
                }
            }
            else
            {
                nameTable.Remove(headerName.ToLower());
                if (sipHeader is From)
                {
                    from = null;
                }
                else if (sipHeader is To)
                {
                    to = null;
                }
                else if (sipHeader is Diversion)
                {
                    diversion = null;
                }
                else if (sipHeader is Identity)
                {
                    identity = null;
                }
                else if (sipHeader is CSeq)
                {
                    cSeq = null;
                }
                else if (sipHeader is CallID)
                {
                    callId = null;
                }
                else if (sipHeader is MaxForwards)
                {
                    maxForwards = null;
                }
                else if (sipHeader is ContentLength)
                {
                    contentLength = null;
                }
                // Remove from our local list.
                for (int i = 0; i < headers.Count; i++)
                {
                    if (((SIPHeader)headers[i]).getName().ToUpper()
                        .Equals(headerName.ToUpper()))
                    {
                        headers.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        ///  Remove headers of a given name. This removes all headers of the given
        /// name if there are more than one of them. Use removeHeader ( name, top )
        /// to remove a particular header of a given name.
        /// </summary>
        ///
        public void removeHeader(string headerName)
        {
            if (headerName == null)
            {
                throw new System.ArgumentNullException("null arg!");
            }
            SIPHeader sipHeader = (SIPHeader)nameTable[headerName.ToLower()];
            if (sipHeader == null)
                return;
            nameTable.Remove(headerName.ToLower());
            if (sipHeader is From)
            {
                from = null;
            }
            else if (sipHeader is To)
            {
                to = null;
            }
            else if (sipHeader is Diversion)
            {
                diversion = null;
            }
            else if (sipHeader is Identity)
            {
                identity = null;
            }
            else if (sipHeader is CSeq)
            {
                cSeq = null;
            }
            else if (sipHeader is CallID)
            {
                callId = null;
            }
            else if (sipHeader is MaxForwards)
            {
                maxForwards = null;
            }
            else if (sipHeader is ContentLength)
            {
                contentLength = null;
            }
            // Remove from our local list.
            for (int i = 0; i < headers.Count; i++)
            {
                if (((SIPHeader)headers[i]).getName().ToUpper()
                        .Equals(headerName.ToUpper()))
                {
                    headers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Get the transaction id of this message.
        /// </summary>
        ///
        public String getTransactionId()
        {
            Via topVia = null;
            // getViaHeaders returns null when the message has no Via, so this check needs at least
            // one Via to be attached.
            if (!getViaHeaders().isEmpty())
            {
                topVia = (Via)(object)getViaHeaders().first();
            }
            //use this fact that Branch param goes with
            //topmost Via

            if (topVia != null && topVia.getBranch() != null &&
                topVia.getBranch().ToUpper().StartsWith(
                Gen.BRANCH_MAGIC_COOKIE.ToUpper()))
            {
                return topVia.getBranch().ToLower();
            }
            // Otherwise a key is built from the dialog fields, separated by colons: From
            // user@host:port, the From tag if there is one, To user@host:port, Call-ID, CSeq
            // number and method, and the top Via sent-by. For example
            // "a@h:5060:t1:b@h:5060:c1:1:INVITE:h2:5060" is lower-cased before it is hex-encoded.
            StringBuilder retval = new StringBuilder();
            From from = this.getFrom();
            To to = getTo();

            String from_tag = from.getUserAtHostPort();
            retval.Append(from_tag).Append(":");

            if (from.hasTag())
                retval.Append(from.getTag()).Append(":");

            String to_tag = to.getUserAtHostPort();
            retval.Append(to_tag).Append(":");
            String cid = callId.getCallId();
            retval.Append(cid).Append(":");
            retval.Append(cSeq.getSequenceNumber()).Append(":").Append(cSeq.getMethod());

            if (topVia != null)
            {
                retval.Append(":").Append(topVia.getSentBy().encode());
                // When the Via sent-by has no port, 5060 is appended, so a message with an
                // explicit default port and one without it produce the same key.
                if (!topVia.getSentBy().hasPort())
                    retval.Append(":").Append(5060);
            }



            // The key is hashed from its UTF-8 bytes and the digest is hex-encoded. Values shorter
            // than 32 characters are returned whole, and longer ones keep their last 32 characters.
            string hashValue = Utils.toHexString(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(retval.ToString().ToLower())));
            if (hashValue.Length < 32)
                return hashValue;
            else
                return hashValue.Substring(hashValue.Length - 32);
        }

        /// <summary>
        /// Test if message has content.
        /// </summary>
        public bool hasContent()
        {
            return messageContent != null || messageContentBytes != null;
        }

        /// <summary>
        /// Get an iterator over all the headers.
        /// </summary>
        public IEnumerator getHeaders()
        {
            return headers.GetEnumerator();
        }

        /// <summary>
        /// Get the header of a particular name. This function returns the best
        /// value of the header field as a String. (the first header value if this
        /// is a list header, the single header value if it is a single header). Do a
        /// * getHeader(headerName).encode() to get the entire header as a string.
        /// </summary>
        ///
        public SIPHeader getHeader(string headerName)
        {
            if (headerName == null)
            {
                // Returns null when no header of this name is present.
                throw new System.ArgumentNullException("Null header name");
            }
            else
            {
                // Just concatenated together in the concatenating header parser.
                SIPHeader sipHeader = (SIPHeader)nameTable[headerName.ToLower()];
                if (sipHeader is SIPHeaderList)
                {
                    return ((SIPHeaderList)(object)sipHeader).getFirst();
                }
                else
                {
                    return sipHeader;
                }
            }
        }


        /// <summary>
        /// get the Content Type header (null if none exists).
        /// </summary>
        public ContentType getContentTypeHeader()
        {
            return (ContentType)(object)getHeader(SIPHeader.CONTENT_TYPE);
        }

        /// <summary>
        /// Get the From header.
        /// </summary>
        public From getFrom()
        {
            return from;
        }

        /// <summary>
        /// Get the diversion header (null if none exists).
        /// </summary>
        ///
        public Diversion getDiversion()
        {
            return diversion;
        }

        /// <summary>
        /// Get the referBy header (null if none exists).
        /// </summary>
        ///
        public ReferBy getReferBy()
        {
            return referBy;
        }

        public Identity getIdentity()
        {
            return identity;
        }

        /// <summary>
        /// Get the Error Info headers (null if none exists).
        /// </summary>
        ///
        public ErrorInfoList getErrorInfoHeaders()
        {
            return (ErrorInfoList)(object)getSIPHeaderListLow("errinfo");
        }

        /// <summary>
        /// Get the Contact Header.
        /// </summary>
        public ContactList getContactHeaders()
        {
            return (ContactList)(object)getSIPHeaderListLow("contact");
        }

        /// <summary>
        /// Gets the VIA header.
        /// </summary>
        public ViaList getViaHeaders()
        {
            return (ViaList)(object)getSIPHeaderListLow("via");
        }

        /// <summary>
        /// Set the ViaList ( for optimization with massive fanouts ).
        /// </summary>
        ///
        public void setVia(ICollection viaList)
        {
            ViaList vl = new ViaList();
            IEnumerator li = viaList.GetEnumerator();
            while (li.MoveNext())
            {
                Via v = (Via)li.Current;
                vl.add(v);
            }
            setHeader(vl);
        }


        public void setHeader(SIPHeaderList sipHeaderList)
        {
            setHeader((SIPHeader)sipHeaderList);
        }

        /// <summary>
        /// Returns value of the top via header (helper function).
        /// </summary>
        ///
        public Via getTopmostVia()
        {
            // Returns null when the message has no Via. With Via present it returns the first
            // entry, which is the topmost one because addHeader prepends Vias.
            if (getViaHeaders() == null)
                return null;

            return (Via)(object)getViaHeaders().getFirst();
        }

        /// <summary>
        /// get the CSeq header (null if none exists).
        /// </summary>
        public CSeq getCSeq()
        {
            return cSeq;
        }

        /// <summary>
        /// Get the cseq number from the CSeq header (Helper function).
        /// </summary>
        ///
        public int getCSeqNumber()
        {
            // Throws if the message has no CSeq.
            return cSeq.getSequenceNumber();
        }

        /// <summary>
        /// get the Authorization header (null if none exists).
        /// </summary>
        public Authorization getAuthorization()
        {
            return (Authorization)(object)getHeader(SIPHeader.AUTHORIZATION);
        }

        /// <summary>
        /// get the MaxForwards header (null if none exists). This header is
        /// absolutely essential in order to prevent infinite forwarding loops.
        /// </summary>
        public MaxForwards getMaxForwards()
        {
            return maxForwards;
        }

        /// <summary>
        /// Set the Max forwards header.
        /// </summary>
        ///
        public void setMaxForwards(MaxForwards maxForwards)
        {
            setHeader(maxForwards);
        }

        /// <summary>
        /// get the MinExpires header (null if none exists).
        /// </summary>
        public MinExpires getMinExpires()
        {
            return (MinExpires)(object)getHeader(SIPHeader.MIN_EXPIRES);
        }

        /// <summary>
        /// Set the MinExpires header.
        /// </summary>
        public void setMinExpiresHeader(MinExpires minExpires)
        {
            setHeader(minExpires);
        }

        /// <summary>
        /// get the organization header (null if none exists).
        /// </summary>
        public Organization getOrganizationHeader()
        {
            return (Organization)(object)getHeader(SIPHeader.ORGANIZATION);
        }

        /// <summary>
        /// get the priority header (null if none exists).
        /// </summary>
        public Priority getPriorityHeader()
        {
            return (Priority)(object)getHeader(SIPHeader.PRIORITY);
        }

        /// <summary>
        /// get the ProxyAuthorization header (null if none exists).
        /// </summary>
        public ProxyAuthorization getProxyAuthorizationHeader()
        {
            return (ProxyAuthorization)(object)getHeader(SIPHeader.PROXY_AUTHORIZATION);
        }

        /// <summary>
        /// Get the route headers.
        /// </summary>
        ///
        public RouteList getRouteHeaders()
        {
            return (RouteList)(object)getSIPHeaderListLow("route");
        }

        /// <summary>
        /// get the CallID header (null if none exists).
        /// </summary>
        public CallID getCallId()
        {
            return callId;
        }

        /// <summary>
        /// Set the call id header.
        /// </summary>
        ///
        public void setCallId(CallID callId)
        {
            setHeader(callId);
        }

        /// <summary>
        /// Set the call ID string.
        /// </summary>
        ///
        public void setCallId(String callId)
        {
            // Attaches an empty Call-ID first if none exists. setHeader updates the callId field,
            // so the value is written into the attached header.
            if (this.callId == null)
            {
                setHeader(new CallID());
            }
            this.callId.setCallId(callId);
        }

        /// <summary>
        /// Throws if the message has no Call-ID.
        /// </summary>
        public String getCallIdentifier()
        {
            return callId.getCallId();
        }


        /// <summary>
        /// get the RecordRoute headers (null if none exists).
        /// </summary>
        /// <return> a list of record route headers or null
        /// if no RecordRoute headers exist. </return>
        public RecordRouteList getRecordRouteHeaders()
        {
            return (RecordRouteList)(object)getSIPHeaderListLow("record-route");
        }

        /// <summary>
        /// get the To header (null if none exists).
        /// </summary>
        public To getTo()
        {
            return to;
        }

        /// <summary>
        /// Set to header.
        /// </summary>
        ///
        public void setTo(To to)
        {
            setHeader(to);
        }

        /// <summary>
        /// Set the From header.
        /// </summary>
        ///
        public void setFrom(From from)
        {
            setHeader(from);
        }

        /// <summary>
        /// Get the Content Length header (null if none exists).
        /// </summary>
        public ContentLength getContentLength()
        {
            return contentLength;
        }


        /// <summary>
        /// Get the message content.
        /// </summary>
        public String getMessageContent()
        {
            // A string body is returned as-is. Bytes are decoded only once, and the resulting
            // string is cached in messageContent, so later calls skip the decoding. An object body
            // is not returned here; it yields null unless a string or byte body is also set.
            if (messageContent == null && messageContentBytes == null)
            {
                return null;
            }
            if (messageContent == null)
            {
                // The charset comes from the Content-Type parameter and is matched by substring
                // and case-sensitive. With no Content-Type, or no charset parameter, UTF-8 is
                // used.
                ContentType contentType = (ContentType)
                    nameTable[SIPHeader.CONTENT_TYPE.ToLower()];
                // Encode message content based on mime charset parameter.
                if (contentType != null)
                {
                    string mimeCharset = contentType.getCharset();
                    if (mimeCharset != null)
                    {
                        if (mimeCharset.IndexOf("US-ASCII") != -1)
                            messageContent = Encoding.ASCII.GetString(messageContentBytes);
                        if (mimeCharset.IndexOf("iso8859-1") != -1)
                            messageContent = Encoding.ASCII.GetString(messageContentBytes);
                        if (mimeCharset.IndexOf("unicode-1-1") != -1)
                            messageContent = Encoding.Unicode.GetString(messageContentBytes);
                        else
                            messageContent = Encoding.UTF8.GetString(messageContentBytes);
                    }
                    else
                    {
                        messageContent = Encoding.UTF8.GetString(messageContentBytes);
                    }
                }
                else
                {
                    messageContent = Encoding.UTF8.GetString(messageContentBytes);
                }
            }
            return messageContent;
        }

        /// <summary>
        /// Return the message content as a byte array.
        /// </summary>
        ///
        public byte[] getRawContent()
        {
            try
            {
                // Returns null only when no body of any kind is set. The same priority as
                // getContent applies: object first, then string, then bytes.
                if (messageContent == null && messageContentBytes == null
                    && messageContentObject == null)
                {
                    return null;
                }
                else if (messageContentObject != null)
                {
                    // Object and string bodies are encoded using the charset taken from
                    // Content-Type, falling back to UTF-8. Byte bodies are returned as they are,
                    // without a copy.
                    String body = messageContentObject.ToString();
                    byte[] retval;
                    // Ok - get the charset and encode the body in that charset.
                    ContentType ct = (ContentType)
                        nameTable[SIPHeader.CONTENT_TYPE.ToLower()];
                    if (ct != null)
                    {
                        String charset = ct.getCharset();
                        if (charset != null)
                        {
                            if (charset.IndexOf("US-ASCII") != -1)
                                retval = Encoding.ASCII.GetBytes(body);
                            if (charset.IndexOf("iso8859-1") != -1)
                                retval = Encoding.ASCII.GetBytes(body);
                            if (charset.IndexOf("unicode-1-1") != -1)
                                retval = Encoding.Unicode.GetBytes(body);
                            else
                                retval = Encoding.UTF8.GetBytes(body);
                        }
                        else
                        {
                            retval = Encoding.UTF8.GetBytes(body);
                        }

                    }
                    else
                    {
                        retval = Encoding.UTF8.GetBytes(body);
                    }
                    return retval;
                }
                else if (messageContent != null)
                {
                    // Ok - get the charset and encode the body in that charset.
                    byte[] retval;
                    ContentType ct = (ContentType)
                        nameTable[SIPHeader.CONTENT_TYPE.ToLower()];
                    if (ct != null)
                    {
                        String charset = ct.getCharset();
                        if (charset != null)
                        {
                            if (charset.IndexOf("US-ASCII") != -1)
                                retval = Encoding.ASCII.GetBytes(messageContent);
                            if (charset.IndexOf("iso8859-1") != -1)
                                retval = Encoding.ASCII.GetBytes(messageContent);
                            if (charset.IndexOf("unicode-1-1") != -1)
                                retval = Encoding.Unicode.GetBytes(messageContent);
                            else
                                retval = Encoding.UTF8.GetBytes(messageContent);
                        }
                        else
                        {
                            retval = Encoding.UTF8.GetBytes(messageContent);
                        }

                    }
                    else
                    {
                        retval = Encoding.UTF8.GetBytes(messageContent);
                    }
                    return retval;
                }
                else
                {
                    return messageContentBytes;
                }
            }
            catch (Exception ex)
            {
                InternalErrorHandler.handleException(ex);
                return null;
            }
        }
        /// <summary>
        /// Set the given content.
        /// </summary>
        ///
        public void setMessageContent(String type, String subType, String messageContent)
        {
            //Setting a given content into a message:

            if (messageContent == null)
                throw new System.ArgumentException("the messageContent is null");

            ContentType contentTypeHeader = new ContentType(type, subType);
            setHeader(contentTypeHeader);
            // The new string body replaces any byte or object body. The two other body fields are
            // cleared so that getContent and encode cannot pick up a stale body.
            this.messageContent = messageContent;
            //make sure that the content is gone
            this.messageContentBytes = null;
            this.messageContentObject = null;

            try
            {
                // Content-Length is set to the number of UTF-8 bytes here, the same count that
                // setMessageContent(String) uses, for example "é" counts as 2.
                contentLength.setContentLength(Encoding.UTF8.GetBytes(messageContent).Length);
            }
            catch (Exception ex)
            {
                //	    Does not happen at this point
            }
        }


        /// <summary>
        /// Sets given content of specified type and charset.
        /// </summary>
        public void setContent(Object content, ContentType contentTypeHeader)
        {

            if (content == null)
            {
                throw new System.ArgumentNullException("the content is null");
            }
            // Only the field matching the content's type is set, and the other two body fields
            // are cleared.
            setHeader(contentTypeHeader);
            messageContent = null; messageContentBytes = null; messageContentObject = null;
            if (content is String)
            {
                messageContent = (String)content;
            }
            else if (content is byte[])
            {
                messageContentBytes = (byte[])content;
            }
            else
            {
                messageContentObject = content;
            }

            try
            {
                int clen = -1;
                if (content is byte[])
                {
                    clen = ((byte[])content).Length;
                }
                else
                {
                    // For string and object bodies, the length is the byte count in the
                    // Content-Type charset, the same bytes that encode writes.
                    clen = getRawContent().Length;
                }

                if (clen != -1)
                    contentLength.setContentLength(clen);
            }
            catch (Exception ex)
            {
                // Can happen.
            }
        }

        /// <summary>
        /// Body priority is object, then bytes, then string, and this order matches what encode
        /// writes.
        /// </summary>
        public Object getContent()
        {
            if (messageContentObject != null)
            {
                return messageContentObject;
            }
            else if (messageContentBytes != null)
            {
                return messageContentBytes;
            }
            else if (messageContent != null)
            {
                return messageContent;
            }
            else
                return null;
        }

        /// <summary>
        /// Helper function: sets the message content.
        /// </summary>
        ///
        public void setMessageContent(String type, String subType,
            byte[] messageContent)
        {

            ContentType contentTypeHeader = new ContentType(type, subType);
            setHeader(contentTypeHeader);
            // The byte overload sets the length from the array length, and Content-Type is set
            // beforehand by the caller.
            setMessageContent(messageContent);
            try
            {
                contentLength.setContentLength(messageContent.Length);
            }
            catch (Exception ex)
            {
                //	    Does not happen at this point
            }
        }

        /**
         * Sets given content.
         * Warning: This method does not affect the contents of
         * the <code>Content-Type<code> header, so the client application is
         * responsible for keeping the <code>Content-Type<code> header
         * consistent with what is being set as the content.
         *
         * @param content -- the content to set for this Message.
         *
         */
        public void setMessageContent(String content)
        {
            // The length is the UTF-8 byte count, for example "é" gives 2. A null body gives 0.
            // Content-Type is left untouched.
            int clen = content == null ? 0 : Encoding.UTF8.GetBytes(content).Length;
            try
            {
                contentLength.setContentLength(clen);
            }
            catch (Exception ex)
            {
                //	    Does not happen at this point
            }
            this.messageContent = content;
            this.messageContentBytes = null;
            this.messageContentObject = null;
        }

        /**
         * Sets given content.
         *
         * @param content -- the content to set for this Message.
         *
         */
        public void setMessageContent(byte[] content)
        {

            // A null array causes setContentLength to be skipped, because the exception is
            // swallowed, and the body is still cleared.
            try
            {
                contentLength.setContentLength(content.Length);
            }
            catch (Exception ex)
            {
                //	    Does not happen at this point
            }
            this.messageContentBytes = content;
            this.messageContent = null;
            this.messageContentObject = null;
        }

        /// <summary>
        /// Clears all three body forms and resets Content-Length to 0. The Content-Type header is
        /// left in place.
        /// </summary>
        public void removeContent()
        {
            messageContent = null;
            messageContentBytes = null;
            messageContentObject = null;
            try
            {
                contentLength.setContentLength(0);
            }
            catch (Exception ex)
            {

                //	    Does not happen at this point
            }
        }

        /**
         * Get an iterator for the list of headers with the given name.
         */
        public IEnumerator getHeaders(string headerName)
        {
            if (headerName == null)
            {
                throw new System.ArgumentNullException("null arg");
            }
            else
            {
                // Just concatenated together in the concatenating header parser.
                SIPHeader nextHeader = (SIPHeader)nameTable[headerName.ToLower()];
                if (nextHeader == null)
                {
                    return new System.Collections.ArrayList().GetEnumerator();
                }
                else if (nextHeader is SIPHeaderList)
                {
                    return ((SIPHeaderList)(object)nextHeader).listIterator();
                }
                else
                {
                    return new HeaderIterator(this, nextHeader);
                }
            }
        }

        /**
          * Get a list of headers with the same header name (could be one).
          * Returns null if none.
          */
        private SIPHeaderList getSIPHeaderListLow(string headerName)
        {
            return (SIPHeaderList)(object)nameTable[headerName.ToLower()];
        }

        /**
        * Get a collection of the headers with the given name.
        */
        private ICollection getSIPHeaderList(string headerName)
        {
            SIPHeader sipHeader = (SIPHeader)nameTable[headerName.ToLower()];
            if (sipHeader == null)
                return null;
            else if (sipHeader is SIPHeaderList)
            {
                return ((SIPHeaderList)(object)sipHeader).getHeaderList();
            }
            else
            {
                ArrayList retval = new ArrayList();
                retval.Add(sipHeader);
                return retval;
            }
        }

        /**
         * Check if at least one header with the given name exists
         * @param headerName -- name of the header that we are looking for.
         * @return boolean value -- true if at least one header with that
         * name exists, false otherwise.
         */

        public bool hasHeader(string headerName)
        {
            // True even for a list header that has been emptied by removeHeader(name, top),
            // because its nameTable entry is kept.
            return nameTable.ContainsKey(headerName.ToLower());
        }


        /// <summary>
        /// Returns true if there is a From tag in this Response message.
        /// </summary>
        ///
        public bool hasFromTag()
        {
            return from != null && from.getTag() != null;
        }

        /// <summary>
        /// return true if there is a to tag in this Response message.
        /// </summary>
        ///
        public bool hasToTag()
        {
            return to != null && to.getTag() != null;
        }


        /// <summary>
        /// Get the From tag from the Response (helper function for transaction
        /// orientedness).
        /// </summary>
        ///
        public string getFromTag()
        {
            if (from != null)
                return from.getTag();
            else
                return null;
        }


        /// <summary>
        /// Set the From tag from the Response (helper function).
        /// </summary>
        ///
        public void setFromTag(String tag)
        {
            // Throws if the message has no From header. A tag that fails to parse is dropped
            // silently.
            try
            {
                from.setTag(tag);
            }
            catch (ParseException ex)
            {
            }
        }

        /// <summary>
        /// Set the to tag in the response (helper function).
        /// </summary>
        ///
        public void setToTag(string tag)
        {
            // Throws if the message has no To header. A tag that fails to parse is dropped
            // silently.
            try
            {
                to.setTag(tag);
            }
            catch (ParseException ex)
            {
                // should never happen
            }
        }

        /// <summary>
        /// Get the toTag from the Response (helper function).
        /// </summary>
        ///
        public String getToTag()
        {
            if (to != null)
                return to.getTag();
            else
                return null;
        }

        /// <summary>
        /// Add a header to the Message ( at the end of the existing headers).
        /// </summary>
        ///
        public void addHeader(SIPHeader sipHeader)
        {
            SIPHeader header = sipHeader;
            try
            {
                if (sipHeader is Via)
                {
                    attachHeader(header, false, true);
                    // Add at the front (prepend to existing).
                }
                else
                {
                    attachHeader(header, false, false);
                }
            }
            catch (SIPDuplicateHeaderException e)
            {
                // Ignore the exception for a single case since
                // this is SOP for processing.
                try
                {
                    if (sipHeader is ContentLength)
                    {
                        ContentLength cl = (ContentLength)(object)header;
                        this.contentLength.setContentLength(cl.getContentLength());
                    }
                }
                catch (ArgumentException ex)
                {
                    // cant happen.
                }
            }
        }

        /// <summary>
        /// Add this to the unparsed header list for further parsing.
        /// Used by internal code. Note the slightly different syntax of this
        /// method -- takes a header value as an argument.
        /// </summary>
        ///
        public void addUnparsed(string unparsed)
        {
            unrecognizedHeaders.Add(unparsed);
        }

        /// <summary>
        /// Add the header (for jain-sip conformance). This deviates from the addHeader in that
        /// it does not give special treatment to Via headers inserted at the top.
        ///
        /// </summary>
        ///
        public void addHeader(String sipHeader)
        {
            // The header is parsed from the untrimmed string. The trimmed line, with a newline
            // added, is kept only if parsing fails.
            string tmp = sipHeader.Trim() + Gen.EOL;

            try
            {
                // Header text that cannot be parsed is kept verbatim in unrecognizedHeaders. It is
                // never added to headers, so encode does not write it out.
                SIPHeader siph = ParserFactory.createParser(sipHeader).parse();
                attachHeader(siph, false);
            }
            catch (ParseException ex)
            {
                unrecognizedHeaders.Add(tmp);
            }
        }

        /// <summary>
        /// return an iterator to a list of unrecognized headers.
        /// </summary>
        /// <return> iterator to the list of unrecognized headers. </return>
        /// <Deprecated> This is dangerous use this only if you know what you are doing.
        /// </Deprecated>
        public IEnumerator getUnrecognizedHeaders()
        {
            return unrecognizedHeaders.GetEnumerator();
        }

        /// <summary>
        /// Return an iterator of stings corresponding to the header names.
        /// </summary>
        ///
        public IEnumerator getHeaderNames()
        {
            IEnumerator it = headers.GetEnumerator();
            ArrayList retval = new ArrayList();
            while (it.MoveNext())
            {
                String name = ((SIPHeader)it.Current).getName();
                retval.Add(name);
            }
            return retval.GetEnumerator();
        }

        /// <summary>
        /// get the Content Disposition header (null if none exists).
        /// </summary>
        ///
        public ContentDisposition getContentDisposition()
        {
            return (ContentDisposition)(object)getHeader(SIPHeader.CONTENT_DISPOSITION);
        }
        /// <summary>
        /// get the Content Encoding header (null if none exists).
        /// </summary>
        ///
        public ContentEncoding getContentEncoding()
        {
            return (ContentEncoding)(object)getHeader(SIPHeader.CONTENT_ENCODING);
        }

        /// <summary>
        /// gets Content language header (null if none exists).
        /// </summary>
        ///
        public ContentLanguage getContentLanguage()
        {
            return (ContentLanguage)(object)getHeader(SIPHeader.CONTENT_LANGUAGE);
        }

        /// <summary>
        /// Get the Expires header (null if none exists).
        /// </summary>
        ///
        public Expires getExpires()
        {
            return (Expires)(object)getHeader(SIPHeader.EXPIRES);
        }

        /// <summary>
        /// Set the expires header.
        /// </summary>
        ///
        public void setExpires(Expires expiresHeader)
        {
            setHeader(expiresHeader);
        }

        /// <summary>
        /// Set the ContentDisposition header.
        /// </summary>
        ///
        public void setContentDisposition(ContentDisposition contentDispositionHeader)
        {
            setHeader(contentDispositionHeader);
        }

        /// <summary>
        /// Set the ContentEncoding header.
        /// </summary>
        ///
        public void setContentEncoding(ContentEncoding contentEncodingHeader)
        {
            setHeader(contentEncodingHeader);
        }

        /// <summary>
        /// Set the ContentLanguage header.
        /// </summary>
        ///
        public void setContentLanguage(ContentLanguage contentLanguageHeader)
        {
            setHeader(contentLanguageHeader);
        }

        /// <summary>
        /// Set the Content length header.
        /// </summary>
        ///
        public void setContentLength(ContentLength contentLength)
        {
            // Copies the value into the existing header instead of replacing it, so the
            // contentLength reference held by the message stays the same.
            try
            {
                this.contentLength.setContentLength(contentLength.getContentLength());
            }
            catch (ArgumentException ex)
            {
                // cant happen.
            }
        }

        /// <summary>
        /// Set the CSeq header.
        /// </summary>
        ///
        public void setCSeq(CSeq cseqHeader)
        {
            setHeader(cseqHeader);
        }
    }
}
