/*
 * Exception that carries a BrowsingError value; the base Exception is given no message.
 */
using System;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public class BrowsingException : Exception
    {
        public BrowsingException(BrowsingError error)
        {
            BrowsingError = error;
        }

        public BrowsingError BrowsingError { get; set; }

    }
}
