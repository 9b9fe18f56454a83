/*
 * Internal technical-information request: an API key and a file path.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    internal class TechnicalInformationRequest
    {
        public Guid ApiKey { get; set; }
        public string Path { get; set; }
    }
}
