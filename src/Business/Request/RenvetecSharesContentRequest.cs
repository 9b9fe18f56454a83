/*
 * Shares-content listing request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class RenvetecSharesContentRequest
    {
        public Guid ApiKey { get; set; }
    }
}
