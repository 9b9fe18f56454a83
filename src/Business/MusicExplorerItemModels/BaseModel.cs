/*
 * Holds a ModelEnum Type that only this class and subclasses can set.
 */
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class BaseModel
    {
        /// <summary>
        /// Leaves Type at the enum's default value until a subclass sets it.
        /// </summary>
        public BaseModel() { }

        public BaseModel(ModelEnum type)
        {
            Type = type;
        }

        public ModelEnum Type { get; protected set; }

    }
}
