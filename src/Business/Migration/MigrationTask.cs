/*
 * Abstract base for a migration step: a subclass supplies a database version, a SetVersion flag
 * and the work to run.
 */
using JetBrains.Annotations;

namespace Assets.Scripts.Business.Migration
{
    public abstract class MigrationTask
    {
        public abstract bool SetVersion { get; }
        public abstract int DbVersion { get; }

        [CanBeNull]
        protected internal abstract void DoWork();
    }
}
