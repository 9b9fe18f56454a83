/*
 * Holds a single settable Guid, StorageId, and no other state.
 */
using System;

namespace Assets.Scripts.Business
{
    public class RenvetecInfo
    {
        public Guid StorageId { get; set; }
    }
}
