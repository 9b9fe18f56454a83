/*
 * Request to remove every shortcut, carrying only an API key.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class RemoveAllShortcutsRequest
    {
        public Guid ApiKey { get; set; }
    }
}
