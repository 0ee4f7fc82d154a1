/*
 * Collects exceptions in a list that is created on first use, and passes each one to an
 * overridable logging hook. Errors stays null until the first AddError, so HasErrors is the check
 * that works before any error is added.
 */
using System;
using System.Collections.Generic;

namespace CloudBLL.BLL
{
    public class ErrorManager
    {
        private List<Exception> errors;
        public List<Exception> Errors { get { return errors; } }
        public ErrorManager()
        {
        }

        public bool HasErrors
        {
            get
            {
                if (errors == null || errors.Count == 0)
                    return false;
                return true;
            }
        }

        public void AddError(Exception exception)
        {
            AddError(exception, null);
        }

        public void AddError(Exception exception, string additionalInfo)
        {
            if (errors == null)
                errors = new List<Exception>();

            errors.Add(exception);

            // The exception is stored before the hook runs, so an override of LogError sees it
            // already counted in Errors.
            LogError(exception);
        }

        /// <summary>
        /// Does nothing here; a subclass overrides it to record each exception as it is added.
        /// </summary>
        protected virtual void LogError(Exception exception)
        {

        }
    }
}
