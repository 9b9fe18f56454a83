/*
 * Home-content request; the API key Guid is its only data.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class HomeContentRequest
    {
        public Guid ApiKey { get; set; }
    }
}
