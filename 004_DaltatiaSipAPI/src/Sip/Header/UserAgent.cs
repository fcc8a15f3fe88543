/*
 * Models the User-Agent header as an ordered list of product tokens whose body joins them with
 * Gen.SLASH.
 */
using System;
using System.Collections;
using System.Text;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
	public class UserAgent:SIPHeader
	{
		public const  System.String NAME = "User-Agent";
		/// <summary>
		/// Assigned only through setProduct, which keeps the caller's list itself, so later changes
		/// to that list show up in this header.
		/// </summary>
		protected System.Collections.ArrayList productTokens;

	    public void addProductToken(System.String pt)
		{
			productTokens.Add(pt);
		}

	    public override SIPHeaderList getSIPHeaderList()
		{
			return null;
		}
		
		/// <summary>
		/// Writes the tokens in order with a SLASH between each pair: A, B, C give A SLASH B SLASH
		/// C. An empty list gives an empty string, and writing stops at the first null token.
		/// </summary>
		private string encodeProductTokens()
		{
			var encoding = new StringBuilder();
			var iter = productTokens.GetEnumerator();
			if (!iter.MoveNext())
				return encoding.ToString();
		    while (iter.Current != null)
		    {
		        encoding.Append((string) iter.Current);
                if (!iter.MoveNext())
                {
                    break;
                }
		        encoding.Append(Gen.SLASH);
		    }
			return encoding.ToString();
		}
		
		protected internal override string encodeBody()
		{
			return encodeProductTokens();
		}
		
		/// <summary>
		/// Returns null rather than an empty enumerator when no list is set or the list holds no
		/// tokens.
		/// </summary>
		public System.Collections.IEnumerator getProduct()
		{
			if (productTokens == null || productTokens.Count == 0)
				return null;
			else
				return productTokens.GetEnumerator();
		}
		
		/// <summary>
		/// Null throws ArgumentNullException; any other list replaces the current tokens entirely.
		/// </summary>
		public void  setProduct(System.Collections.ArrayList product)
		{
			if (product == null)
				throw new System.ArgumentNullException("product list is null");
			else
				productTokens = product;
		}
	}
}
