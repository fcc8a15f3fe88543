using System;
using System.Collections.Generic;
using TWS_Constants;

namespace V3
{
  public class CRuleForwardAction
  {

    private bool _fwdToVoiceMail = false;
    private string _fwdNumber;
    /// <summary>
    /// A new instance defaults to ALL_CALLS, which IsApplicable matches on both the primary and the
    /// alternate number.
    /// </summary>
    private EForwardType _fwdType = EForwardType.ALL_CALLS ;
    private EDirectoryPhoneType _fwdPhoneType;
    private string _fwdContactGuid ;
    private CContact _fwdContact ;
    private string _fwdAnnouncementGuid ;

    /// <summary>Represents the forward to voicemail flag</summary>
    public bool ForwardToVoiceMail { get { return _fwdToVoiceMail;} set { _fwdToVoiceMail = value;} }
    /// <summary>Represents the number to which to forward</summary>
    public string ForwardNumber { get {return _fwdNumber;} set {_fwdNumber=value;} }
    /// <summary>Represents the forward type</summary>
    public EForwardType ForwardType { get { return _fwdType; } set { _fwdType = value; } }
    /// <summary>Represents the forward phone type</summary>
    public EDirectoryPhoneType ForwardPhoneType { get { return _fwdPhoneType; } set { _fwdPhoneType = value; } }
    /// <summary>Represents the forward contact</summary>
    public CContact ForwardContact {get { return _fwdContact; } }
    /// <summary>Represents the forward contact guid</summary>
    public string ForwardContactGuid { get { return _fwdContactGuid; } set { _fwdContactGuid = value; } }
    /// <summary>Represents the forward announcement guid</summary>
    public string ForwardAnnouncementGuid { get { return _fwdAnnouncementGuid; } set { _fwdAnnouncementGuid = value; } }
    /// <summary>Official forward number, always empty</summary>
    public string OfficialForwardNumber { get {return String.Empty; } }
    
    /// <summary>Default constructor</summary>
	public CRuleForwardAction()
	{
	}
    /// <summary>Constructor</summary>
    /// <param name="fwdToVoiceMail">True if forward to vmail</param>
    /// <param name="fwdNber">Forward number</param>
    /// <param name="fwdAnnouncementGuid">Announcement guid</param>
    /// <param name="fwdContactGuid">Contact guid</param>
    /// <param name="fwdPhoneType">Phone type</param>
    /// <param name="fwdType">Forward type</param>
    public CRuleForwardAction(bool fwdToVoiceMail, 
                              string fwdNber, 
                              string fwdAnnouncementGuid, 
                              string fwdContactGuid, 
                              EDirectoryPhoneType fwdPhoneType, 
                              EForwardType fwdType)
    {
      _fwdToVoiceMail     = fwdToVoiceMail;
      _fwdNumber          = fwdNber;
      _fwdType            = fwdType;
      _fwdPhoneType       = fwdPhoneType;
      _fwdContactGuid     = fwdContactGuid;
      _fwdAnnouncementGuid= fwdAnnouncementGuid;
    }
    /// <summary>Method to check if the current forward type is applicable to the
    /// current call for the user (depending if the call is for primary number, alt number, ...)</summary>
    /// <param name="userNumberType">User number type</param>
    /// <returns>True or false</returns>
    public bool IsApplicable(ENumMapNumberType userNumberType)
    {
      // Only the primary and alternate numbers can match. Any other number type never has a
      // forward applied.
      switch(userNumberType)
      {
        // Called user number is the user primary number
        case ENumMapNumberType.PRIMARY_NUMBER:
          // On the primary number, the type-wide forwards (ALL_CALLS, ON_TEMP_BUSY, ON_NO_ANSWER,
          // UNCONDITIONALLY) apply along with the _ON_PRIMARY variants. The _ON_ALTERNATE variants
          // are excluded.
          switch(_fwdType)
          {
            case EForwardType.ALL_CALLS:
            case EForwardType.UNCONDITIONALLY_ON_PRIMARY:
            case EForwardType.ON_TEMP_BUSY:
            case EForwardType.ON_TEMP_BUSY_ON_PRIMARY:
            case EForwardType.ON_NO_ANSWER:
            case EForwardType.ON_NO_ANSWER_ON_PRIMARY:
            case EForwardType.UNCONDITIONALLY:
              return true;
            default:
              return false;
          }

        // Called user number is the user alternate number
        case ENumMapNumberType.ALTERNATE_NUMBER:
          // This mirrors the primary case: the type-wide forwards apply along with the
          // _ON_ALTERNATE variants.
          switch(_fwdType)
          {
            case EForwardType.ALL_CALLS:
            case EForwardType.UNCONDITIONALLY_ON_ALTERNATE:
            case EForwardType.ON_TEMP_BUSY:
            case EForwardType.ON_TEMP_BUSY_ON_ALTERNATE:
            case EForwardType.ON_NO_ANSWER:
            case EForwardType.ON_NO_ANSWER_ON_ALTERNATE:
            case EForwardType.UNCONDITIONALLY:
              return true;
            default:
              return false;
          }
        default: 
          return false;
      }
    }


    /// <summary>Method to check if the forward type send in PHP can override the one from PBX rule</summary>
    /// <param name="phpFwdType">PHP forward type</param>
    /// <param name="rulFwdType">PBX rule forward type</param>
    /// <param name="numberType">User's number type for wich a forward is received from PHP</param>
    /// <returns>True if PHP forward type can override the one from PBX</returns>
    public static bool IsRULTopPriorityCompareToPHP( EForwardType phpFwdType, EForwardType rulFwdType, ENumMapNumberType numberType )
    {
      // php fwd All Calls type
      if (phpFwdType == EForwardType.ALL_CALLS)
        return false;
      // php fwd uncondi primary
      if (phpFwdType == EForwardType.UNCONDITIONALLY_ON_PRIMARY)
      {             
        // A web unconditional forward on the primary number never loses to a rule when the call
        // itself is for the primary number.
        if (numberType == ENumMapNumberType.PRIMARY_NUMBER)
          return false;
        
        // When the call is for another number, a rule bound to the primary number keeps priority.
        switch (rulFwdType)
        {
          case EForwardType.UNCONDITIONALLY_ON_PRIMARY:
          case EForwardType.ON_TEMP_BUSY_ON_PRIMARY:
          case EForwardType.ON_NO_ANSWER_ON_PRIMARY:
            return false;
        }
        return true;
      }
      // php fwd uncondi alternate
      if (phpFwdType == EForwardType.UNCONDITIONALLY_ON_ALTERNATE)
      {
        // This mirrors the primary branch, with the alternate number in place of the primary.
        if (numberType == ENumMapNumberType.ALTERNATE_NUMBER)
          return false;

        switch (rulFwdType)
        {
          case EForwardType.UNCONDITIONALLY_ON_ALTERNATE:
          case EForwardType.ON_TEMP_BUSY_ON_ALTERNATE:
          case EForwardType.ON_NO_ANSWER_ON_ALTERNATE:
            return false;
        }
        return true;
      }
      // php fwd on busy
      if (phpFwdType == EForwardType.ON_TEMP_BUSY)
      {
	      // A type-wide busy forward from the web front end yields to any busy rule, whether it is
	      // type-wide or number-specific. Every other rule type takes priority.
	      switch(rulFwdType)
		  {
		     case EForwardType.ON_TEMP_BUSY:
		     case EForwardType.ON_TEMP_BUSY_ON_PRIMARY:
		     case EForwardType.ON_TEMP_BUSY_ON_ALTERNATE:
		       return false;
		  }
	      return true;
      }
      // php fwd on busy primary
      if (phpFwdType == EForwardType.ON_TEMP_BUSY_ON_PRIMARY)
        return rulFwdType != EForwardType.ON_TEMP_BUSY_ON_PRIMARY;
      // php fwd on busy alternate
      if (phpFwdType == EForwardType.ON_TEMP_BUSY_ON_ALTERNATE)
        return rulFwdType != EForwardType.ON_TEMP_BUSY_ON_ALTERNATE;
      // php fwd on no answer
      if (phpFwdType == EForwardType.ON_NO_ANSWER)
      {
	      // This is the same rule as the busy case, applied to no-answer forwards.
	      switch(rulFwdType)
		  {
		     case EForwardType.ON_NO_ANSWER:
		     case EForwardType.ON_NO_ANSWER_ON_PRIMARY:
		     case EForwardType.ON_NO_ANSWER_ON_ALTERNATE:
		       return false;
		  }
	      return true;
      }
      // php fwd on no answer primary
      if (phpFwdType == EForwardType.ON_NO_ANSWER_ON_PRIMARY)
        return rulFwdType != EForwardType.ON_NO_ANSWER_ON_PRIMARY;
      // php fwd on no answer alternate
      if (phpFwdType == EForwardType.ON_NO_ANSWER_ON_ALTERNATE)
        return rulFwdType != EForwardType.ON_NO_ANSWER_ON_ALTERNATE;
      // Unconditional and any other forward type
      return false;
    }
    /// <summary>Method to retrieve possible PHP fwd type that can override the rule fwd
    /// type</summary>
    /// <param name="rulFwdType">PBX rule forward type</param>
    /// <returns>List of PHP forward types that can override PBX rule ones</returns>
    public static List<EForwardType> GetPHPForwardTypeListTopPriorityCompareToRUL( EForwardType rulFwdType )
    {
      // The rule type decides which web forward types outrank it. A number-specific busy or
      // no-answer rule is also outranked by the unconditional forward for that same number and by
      // the type-wide variant.
      List<EForwardType> typeList = new List<EForwardType>();
      switch(rulFwdType)
      {
	      // PBX fwd all calls type
        case EForwardType.ALL_CALLS:
		        typeList.Add(EForwardType.ALL_CALLS);
	      break;
	      // PBX fwd on unconditional to primary
        case EForwardType.UNCONDITIONALLY_ON_PRIMARY:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.UNCONDITIONALLY_ON_PRIMARY);
	      break;
	      // PBX fwd on unconditional to alternate
        case EForwardType.UNCONDITIONALLY_ON_ALTERNATE:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.UNCONDITIONALLY_ON_ALTERNATE);
	      break;
	      // PBX fwd on busy
        case EForwardType.ON_TEMP_BUSY:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.ON_TEMP_BUSY);
	      break;
	      // PBX fwd on busy to primary
        case EForwardType.ON_TEMP_BUSY_ON_PRIMARY:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.UNCONDITIONALLY_ON_PRIMARY);
				typeList.Add(EForwardType.ON_TEMP_BUSY);
				typeList.Add(EForwardType.ON_TEMP_BUSY_ON_PRIMARY);
	      break;
	      // PBX forward ON BUSY to alternate
        case EForwardType.ON_TEMP_BUSY_ON_ALTERNATE:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.UNCONDITIONALLY_ON_ALTERNATE);
				typeList.Add(EForwardType.ON_TEMP_BUSY);
				typeList.Add(EForwardType.ON_TEMP_BUSY_ON_ALTERNATE);
	      break;
	      // PBX fwd on no answer
        case EForwardType.ON_NO_ANSWER:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.ON_NO_ANSWER);
	      break;
	      // PBX fwd on no answer to primary
        case EForwardType.ON_NO_ANSWER_ON_PRIMARY:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.UNCONDITIONALLY_ON_PRIMARY);
				typeList.Add(EForwardType.ON_NO_ANSWER);
				typeList.Add(EForwardType.ON_NO_ANSWER_ON_PRIMARY);
	      break;
	      // PBX fwd on no answer to alternate
        case EForwardType.ON_NO_ANSWER_ON_ALTERNATE:
		        typeList.Add(EForwardType.ALL_CALLS);
				typeList.Add(EForwardType.UNCONDITIONALLY_ON_ALTERNATE);
				typeList.Add(EForwardType.ON_NO_ANSWER);
				typeList.Add(EForwardType.ON_NO_ANSWER_ON_ALTERNATE);
	      break;
      }
      // Anyway always add unconditional type
		typeList.Add(EForwardType.UNCONDITIONALLY);
      return typeList;
    }
    /// <summary>Method to list all possibl forward types received from PHP that could
    /// confict with the one in PBX rule</summary>
    /// <param name="phpFwdType">PHP forward type</param>
    /// <returns>List of forward types</returns>
    public static List<EForwardType> GetPHPForwardTypeListConflictPriorityCompareToPHP( EForwardType phpFwdType )
    {
      // A forward type with no case here, including UNCONDITIONALLY, returns an empty list. That
      // means no conflicts.
      List<EForwardType> typeList = new List<EForwardType>();
      switch(phpFwdType)
      {
        // A web ALL_CALLS forward conflicts with itself and with both number-specific
        // unconditional forwards.
        case EForwardType.ALL_CALLS:
	        // Fwd all calls conflicts with fwd uncondi
		      typeList.Add(EForwardType.ALL_CALLS);
		      typeList.Add(EForwardType.UNCONDITIONALLY_ON_PRIMARY);
		      typeList.Add(EForwardType.UNCONDITIONALLY_ON_ALTERNATE);
	      break;
        // A number-specific forward conflicts with itself and with the type-wide form that covers
        // its number. It does not conflict with the variant for the other number.
        case EForwardType.UNCONDITIONALLY_ON_PRIMARY:
		      typeList.Add(EForwardType.ALL_CALLS);
		      typeList.Add(EForwardType.UNCONDITIONALLY_ON_PRIMARY);
	      break;
        case EForwardType.UNCONDITIONALLY_ON_ALTERNATE:
		      typeList.Add(EForwardType.ALL_CALLS);
		      typeList.Add(EForwardType.UNCONDITIONALLY_ON_ALTERNATE);
	      break;
	      // PBX fwd on busy conflicts with fwd on busy
        case EForwardType.ON_TEMP_BUSY:
		      typeList.Add(EForwardType.ON_TEMP_BUSY);
		      typeList.Add(EForwardType.ON_TEMP_BUSY_ON_PRIMARY);
		      typeList.Add(EForwardType.ON_TEMP_BUSY_ON_ALTERNATE);
	      break;
        case EForwardType.ON_TEMP_BUSY_ON_PRIMARY:
		      typeList.Add(EForwardType.ON_TEMP_BUSY);
		      typeList.Add(EForwardType.ON_TEMP_BUSY_ON_PRIMARY);
	      break;
        case EForwardType.ON_TEMP_BUSY_ON_ALTERNATE:
		      typeList.Add(EForwardType.ON_TEMP_BUSY);
		      typeList.Add(EForwardType.ON_TEMP_BUSY_ON_ALTERNATE);
	      break;
	      // fwd on no answer conflicts with fwd on no answer
        case EForwardType.ON_NO_ANSWER:
		      typeList.Add(EForwardType.ON_NO_ANSWER);
		      typeList.Add(EForwardType.ON_NO_ANSWER_ON_PRIMARY);
		      typeList.Add(EForwardType.ON_NO_ANSWER_ON_ALTERNATE);
	      break;
        case EForwardType.ON_NO_ANSWER_ON_PRIMARY:
		      typeList.Add(EForwardType.ON_NO_ANSWER);
		      typeList.Add(EForwardType.ON_NO_ANSWER_ON_PRIMARY);
	      break;
        case EForwardType.ON_NO_ANSWER_ON_ALTERNATE:
		      typeList.Add(EForwardType.ON_NO_ANSWER);
		      typeList.Add(EForwardType.ON_NO_ANSWER_ON_ALTERNATE);
	      break;
      }
      return typeList;
    }

    /// <summary>Method to retrieve ASM condition integer representing forward condition type in PBX
    /// db for the call center</summary>
    /// <param name="fwdType">Forward type</param>
    /// <returns>Integer</returns>
    public static int GetIntForwardCondition(EForwardType fwdType)
    {
        // Matches by enum member name rather than by numeric value, so an EForwardType member maps
        // only to the EForwardPBXType member spelled the same way. Renaming a member in either
        // enum silently breaks the match and yields -1.
        if (fwdType.ToString() == EForwardPBXType.ON_TEMP_BUSY.ToString()) return((int)EForwardPBXType.ON_TEMP_BUSY);
        if (fwdType.ToString() == EForwardPBXType.ON_TEMP_BUSY_ON_ALTERNATE.ToString()) return((int)EForwardPBXType.ON_TEMP_BUSY_ON_ALTERNATE);
        if (fwdType.ToString() == EForwardPBXType.ON_TEMP_BUSY_ON_PRIMARY.ToString()) return((int)EForwardPBXType.ON_TEMP_BUSY_ON_PRIMARY);
        if (fwdType.ToString() == EForwardPBXType.ALL_CALLS.ToString()) return((int)EForwardPBXType.ALL_CALLS);
        if (fwdType.ToString() == EForwardPBXType.UNCONDITIONALLY_ON_ALTERNATE.ToString()) return((int)EForwardPBXType.UNCONDITIONALLY_ON_ALTERNATE);
        if (fwdType.ToString() == EForwardPBXType.UNCONDITIONALLY_ON_PRIMARY.ToString()) return((int)EForwardPBXType.UNCONDITIONALLY_ON_PRIMARY);
        if (fwdType.ToString() == EForwardPBXType.ON_NO_ANSWER.ToString()) return((int)EForwardPBXType.ON_NO_ANSWER);
        if (fwdType.ToString() == EForwardPBXType.ON_NO_ANSWER_ON_ALTERNATE.ToString()) return((int)EForwardPBXType.ON_NO_ANSWER_ON_ALTERNATE);
        if (fwdType.ToString() == EForwardPBXType.ON_NO_ANSWER_ON_PRIMARY.ToString()) return((int)EForwardPBXType.ON_NO_ANSWER_ON_PRIMARY);
        if (fwdType.ToString() == EForwardPBXType.UNCONDITIONALLY.ToString()) return((int)EForwardPBXType.UNCONDITIONALLY);
        // -1 is returned for any forward type with no same-named PBX member. Callers must check
        // for it before passing the value on to GetConditions.
        return(-1);
    }

    /// <summary>Method to retrieve enum EForwardType representing forward type as in PHP from
    /// integer representing PBX forward type</summary>
    /// <param name="conditionFwdPBXType">Integer PBX forward type</param>
    /// <returns></returns>
    public static EForwardType GetForwardType(int conditionFwdPBXType)
    {
        switch(conditionFwdPBXType)
        {
          case (int)EForwardPBXType.ON_TEMP_BUSY          : return(EForwardType.ON_TEMP_BUSY);
          case (int)EForwardPBXType.ON_TEMP_BUSY_ON_ALTERNATE: return(EForwardType.ON_TEMP_BUSY_ON_ALTERNATE);
          case (int)EForwardPBXType.ON_TEMP_BUSY_ON_PRIMARY: return(EForwardType.ON_TEMP_BUSY_ON_PRIMARY);
          case (int)EForwardPBXType.ALL_CALLS             : return(EForwardType.ALL_CALLS);
          case (int)EForwardPBXType.UNCONDITIONALLY_ON_ALTERNATE: return(EForwardType.UNCONDITIONALLY_ON_ALTERNATE);
          case (int)EForwardPBXType.UNCONDITIONALLY_ON_PRIMARY: return(EForwardType.UNCONDITIONALLY_ON_PRIMARY);
          case (int)EForwardPBXType.ON_NO_ANSWER          : return(EForwardType.ON_NO_ANSWER);
          case (int)EForwardPBXType.ON_NO_ANSWER_ON_ALTERNATE: return(EForwardType.ON_NO_ANSWER_ON_ALTERNATE);
          case (int)EForwardPBXType.ON_NO_ANSWER_ON_PRIMARY: return(EForwardType.ON_NO_ANSWER_ON_PRIMARY);
          case (int)EForwardPBXType.UNCONDITIONALLY       : return(EForwardType.UNCONDITIONALLY);
          // Any unknown PBX integer falls back to ON_NO_ANSWER rather than failing. A corrupt or
          // new code is therefore read as a no-answer forward.
          default: return(EForwardType.ON_NO_ANSWER);
        }
    }

    /// <summary>Method to create and fill a condition enum array from an integer condition</summary>
    /// <param name="condition">Integer</param>
    /// <param name="on">True if condition must be turned on</param>
    /// <returns>Array of enumeration</returns>
    public static short[] GetConditions( int condition, bool on )
    {
      // When on is false, the code sent is condition + 1. This treats the "off" code as the one
      // right after the "on" code. Passing -1 from GetIntForwardCondition with on false yields 0.
      // Convert.ToInt16 throws OverflowException when the value falls outside the short range.
      return new short[]{on ? Convert.ToInt16(condition) : Convert.ToInt16(condition + 1)};
    }

    /// <summary>Method to create and fill a condition enum array from an integer condition</summary>
    /// <param name="condition">Integer</param>
    /// <param name="on">True if condition must be turned on</param>
    /// <returns>Array of enumeration</returns>
    public static short[] GetConditionsBasic( int condition, bool on )
    {
        // Builds the same single-element array as GetConditions, so any change to the on/off rule
        // must be made in both methods.
        return new short[]{on ? Convert.ToInt16(condition) : Convert.ToInt16(condition + 1)};
    }


    /// <summary>Method to determine whether two forward types are linked or not</summary>
    /// <param name="fwdType1">First forward type</param>
    /// <param name="fwdType2">Second forward type</param>
    /// <returns>True if two forward types can belong to a the same logical fwd</returns>
    public static bool IsForwardTypeLinked(EForwardType fwdType1, EForwardType fwdType2)
    {
      bool isLinked = false;
      // Splits each type's integer value into a group (value / 6) and a position within the group
      // (value % 6). Two types are linked only when they share a group and at least one of them
      // sits at position 0. For example, values 6 and 8 give group 1 for both with positions 0 and
      // 2, so they are linked. Values 7 and 8 share group 1 but neither is at position 0, so they
      // are not. Values 5 and 6 fall in groups 0 and 1 and are not linked.
      int devideTypePrincipa1 = ((int)fwdType1)/6;
      int devideTypePrincipa2 = ((int)fwdType2)/6;
      int devideTypeDetail1   = ((int)fwdType1)%6;
      int devideTypeDetail2   = ((int)fwdType2)%6;

      if(devideTypePrincipa1==devideTypePrincipa2)
          if(devideTypeDetail1==0 || devideTypeDetail2==0)
          isLinked = true;
      
      return isLinked;
    }  
  }
}
