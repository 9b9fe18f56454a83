/*
 * Base for every music explorer entry. Each subclass supplies display text, a glyph, an optional
 * cover and a coroutine that fetches the scroll content for the entry and reports it through a
 * callback. ModelsContainer holds the path of models that leads to the entry, and PrefixModel
 * turns the child models a subclass fetched into containers whose paths extend that one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business.MusicExplorerItemModels;
using UnityEngine;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public abstract class AbstractItem
    {
        public ModelsContainer ModelsContainer { get; set; }
        public MenuBarContextHoldersEnum ContextHolderType { get; set; }
        public Sprite Cover { get; set; }

        public abstract void LoadCover();
        public abstract string MainLine { get; }
        public abstract string SubLine { get; }
        public abstract string TextInPathList { get; }
        public abstract string Glyph { get; }
        public abstract IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted);

        /// <summary>
        /// Each child gets its own copy of this entry's path with one model appended, so siblings
        /// never share a list: a path [a, b] and models x and y give [a, b, x] and [a, b, y]. A
        /// null array returns null, and ModelsContainer and its path list must already be set.
        /// </summary>
        public List<ModelsContainer> PrefixModel(BaseModel[] models)
        {
            if (models == null)
            {
                return null;
            }
            List<ModelsContainer> containers = new List<ModelsContainer>();
            foreach (BaseModel model in models)
            {
                ModelsContainer item = new ModelsContainer
                {
                    PathModels = new List<BaseModel>(ModelsContainer.PathModels)
                };
                item.PathModels.Add(model);
                containers.Add(item);
            }
            return containers;
        }
    }
}
