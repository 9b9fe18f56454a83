/*
 * Path step standing for a saved path, with a name, a fresh Guid and its own ModelsContainer.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class ShortcutModel : BaseModel
    {
        /// <summary>
        /// PathModels stays null here, so it must be assigned before the container's lookups are
        /// used.
        /// </summary>
        public ShortcutModel()
        {
            Type = Enum.ModelEnum.Shortcut;
            ModelsContainer = new ModelsContainer();
            Id = Guid.NewGuid();
        }

        public ShortcutModel(string name, List<BaseModel> models)
        {
            Type = Enum.ModelEnum.Shortcut;
            ModelsContainer = new ModelsContainer();
            ModelsContainer.PathModels = new List<BaseModel>();

            // A shortcut in models replaces everything collected so far with a copy of its own
            // list, e.g. [A, S(B, C), D] gives [B, C, D]. The list is copied, but the models in it
            // are shared.
            foreach (BaseModel model in models)
            {
                if (model.Type == Enum.ModelEnum.Shortcut)
                {
                    ShortcutModel shortcut = model as ShortcutModel;
                    ModelsContainer.PathModels = new List<BaseModel>(shortcut.ModelsContainer.PathModels);
                }
                else ModelsContainer.PathModels.Add(model);
            }

            Name = name;
            Id = Guid.NewGuid();
        }

        public ModelsContainer ModelsContainer { get; set; }
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
