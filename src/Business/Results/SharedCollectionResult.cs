/*
 * One shared collection entry: an AuthKey, an Email, the Collection name, and the IP and Port to
 * reach it.
 */
using System;

namespace Assets.Scripts.Business.Results
{
    public class SharedCollectionResult
    {
        public Guid AuthKey { get; set; }

        public String Email { get; set; }

        public String Collection { get; set; }

        public String IP { get; set; }

        public Int32 Port { get; set; }
    }
}
