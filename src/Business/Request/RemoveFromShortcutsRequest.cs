/*
 * Shortcut-removal request: an API key and the shortcut's Guid Id.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class RemoveFromShortcutsRequest
    {
        public Guid ApiKey { get; set; }
        public Guid Id { get; set; }
    }
}
