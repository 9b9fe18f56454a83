/*
 * Position-set request data: an API key and an integer Position.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class SetPositionRequest
    {
        public Guid ApiKey { get; set; }
        public int Position { get; set; }
    }
}
