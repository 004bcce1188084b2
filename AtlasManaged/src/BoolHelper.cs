/*
 * Converts text to bool by exact match against a fixed set of spellings; any other input,
 * including null, throws ApplicationException.
 */
using System;

class BoolHelper:IDisposable
{

    static public bool ToBool(string stringToConvert)
    {
        // Matching is case- and space-exact, so "TRUE" or " true" throws.
        if (stringToConvert == "true" || stringToConvert == "True" || stringToConvert == "1")
            return true;
        else if (stringToConvert == "false" || stringToConvert == "False" || stringToConvert == "0")
            return false;
        else
            throw new ApplicationException("not a boolean value");
    }

    #region IDisposable Members

    protected virtual void Dispose (bool disposing)
    {
    }
    public void Dispose ()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
