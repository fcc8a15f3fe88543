using System.Collections.Generic;
using TWS_Constants;


namespace V3
{
    /// <summary>
    /// Orders "TWS-PHP" phone-preference rules by activation state and then instant code, both
    /// descending, and all other rules by ascending priority.
    /// </summary>
    public class CRulesSorter : System.Collections.Generic.IComparer<CRule>
    {
        #region IComparer<Rule> Members

        int System.Collections.Generic.IComparer<CRule>.Compare(CRule x, CRule y)
        {
            int result = 0;

            //these rules concerns phone preferences
            if (x!= null && y != null && x.ApplicationShortName == "TWS-PHP" && y.ApplicationShortName == "TWS-PHP")
            {
                int _xState;
                int _yState;
                int _xInst;
                int _yInst;

                //when they are forward rules (and so they have a forward action)
                if (x.ForwardAction != null && y.ForwardAction != null)
                {
                    _xState = (int)x.ActivationState;
                    _xInst = x.RangeDate.Instant;
                    _yState = (int)y.ActivationState;
                    _yInst = y.RangeDate.Instant;

                    // An activated rule with no presence trigger (instant 0) ranks as if it were
                    // deactivated.
                    if (_xInst == 0 && _xState == (int)ERuleActivationState.Activated)
                        _xState = (int)ERuleActivationState.Deactivated;

                    if (_yInst == 0 && _yState == (int)ERuleActivationState.Activated)
                        _yState = (int)ERuleActivationState.Deactivated;
                    
                    // Key is state*100 + instant, negated so higher keys sort first. With state 1
                    // and instant 23 against state 0 and instant 32, the keys are 123 and 32, so
                    // the result is -91.
                    result = -1*(((_xState * 100) + _xInst) - ((_yState * 100) + _yInst));
                }
                else /// these rules have not enough information to say if a rule has a priority over an other cause it has no forward actions
                {
                    result = 0;
                }
            }
            else if (x != null && y != null) /// Others rules than phone preferences
            {
                // A mixed pair, with one phone-preference rule and one other, also falls here; the
                // phone-preference rule is placed first so the order is consistent across mixed lists.
                bool _xPhp = x.ApplicationShortName == "TWS-PHP";
                bool _yPhp = y.ApplicationShortName == "TWS-PHP";
                if (_xPhp != _yPhp)
                    result = _xPhp ? -1 : 1;
                else
                    result = x.Priority - y.Priority;
            }
            else
            {
                result = 0;
            }
            return result;
        }
        #endregion

    }
}
