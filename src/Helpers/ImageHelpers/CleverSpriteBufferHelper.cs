/*
 * Caches sprites in memory with a pixel budget derived from screen size. Sprites whose width plus
 * height reaches screen width plus height are neither stored nor returned. Hashes starting with
 * the theme prefix go to a separate dictionary with no size accounting or removal. Other sprites
 * are keyed by hash and requested size, counted by texture pixels, and AddSprite removes entries
 * by the chosen strategy until usage falls under budget before adding.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Helpers.ImageHelpers
{
    public class CleverSpriteBufferHelper
    {
        private Dictionary<string, Sprite> _bufferedSprites;
        private Dictionary<string, Sprite> _ressourcesSprites; 

        private long _availableSizeForSprites;
        private long _currentUsage;
        private int _spriteSizeLimit;
        private SpriteBufferRemoveStrategy _removeStrategy;
        /// <summary>
        /// Budget factor: the cache holds up to this many screens' worth of pixels.
        /// </summary>
        private const int NumberOfTime = 10;

        public CleverSpriteBufferHelper(SpriteBufferRemoveStrategy removeStrategy = SpriteBufferRemoveStrategy.RandomRemove)
        {
            // A 1920 x 1080 screen gives 20,736,000 pixels of budget.
            _availableSizeForSprites = Screen.width * Screen.height * NumberOfTime;
            _currentUsage = 0;
            _bufferedSprites = new Dictionary<string, Sprite>();
            _ressourcesSprites = new Dictionary<string, Sprite>();
            // On 1920 x 1080 the limit is 3000, so a 1600 x 1400 request is refused.
            _spriteSizeLimit = Screen.width + Screen.height;
            _removeStrategy = removeStrategy;
        }

        public bool IsFull()
        {
            return _currentUsage >= _availableSizeForSprites;
        }

        public Sprite GetSprite(string hash, int width, int height)
        {
            Sprite s = null;
            if((width + height) >= _spriteSizeLimit)
            {
                return s;
            }

            if (hash.StartsWith("component/Themes/"))
            {
                if (_ressourcesSprites.ContainsKey(hash))
                {
                    // Theme sprites are keyed by hash alone, so any requested size returns the
                    // same sprite.
                    _ressourcesSprites.TryGetValue(hash,out s);
                }
            }
            else
            {
                // The same hash at another size is a separate entry, e.g. "abc_64x64" and
                // "abc_128x128".
                string key = string.Format("{0}_{1}x{2}",hash,width,height);
                _bufferedSprites.TryGetValue(key, out s);    
            }
            
            return s;
        }

        public void AddSprite(string hash, Sprite s, int width, int height)
        {
            if(s == null)
            {
                return;
            }
            if ((width + height) < _spriteSizeLimit)
            {
                // Removal happens before the new sprite is counted, so usage may end one sprite
                // above budget after adding.
                while (_currentUsage >= _availableSizeForSprites)
                {
                    switch (_removeStrategy)
                    {
                        case SpriteBufferRemoveStrategy.RandomRemove:
                            RandomRemoveSpriteFromBuffer();
                            break;
                        case SpriteBufferRemoveStrategy.FIFO:
                            FIFORemoveFromSpriteBuffer();
                            break;
                        case SpriteBufferRemoveStrategy.LIFO:
                            LIFORemoveFromSpriteBuffer();
                            break;
                        default:
                            break;
                    }
                }
                if (hash.StartsWith("component/Themes/"))
                {
                    if (!_ressourcesSprites.ContainsKey(hash))
                    {
                        _ressourcesSprites.Add(hash, s);
                    }
                }
                else
                {
                    string key = string.Format("{0}_{1}x{2}", hash, width, height);
                    if (!_bufferedSprites.ContainsKey(key))
                    {
                        // Usage counts the actual texture pixels, not the requested width and
                        // height.
                        _currentUsage += s.texture.width*s.texture.height;
                        _bufferedSprites.Add(key, s);
                    }   
                }
                
            }
            // Logs usage after every call, including sprites that were too large to store.
            Debug.LogWarning(ToString());
        }

        private void FIFORemoveFromSpriteBuffer()
        {
            // Removes the first key in the dictionary's enumeration order.
            string key = _bufferedSprites.ElementAt(0).Key;
            _currentUsage -= _bufferedSprites[key].texture.width * _bufferedSprites[key].texture.height;
            _bufferedSprites.Remove(key);
        }

        private void LIFORemoveFromSpriteBuffer()
        {
            string key = _bufferedSprites.ElementAt(_bufferedSprites.Count - 1).Key;
            _currentUsage -= _bufferedSprites[key].texture.width * _bufferedSprites[key].texture.height;
            _bufferedSprites.Remove(key);
        }

        private void RandomRemoveSpriteFromBuffer()
        {
            // Range with integer arguments excludes the upper bound, so the index is always a
            // valid position.
            int index = UnityEngine.Random.Range(0, _bufferedSprites.Count);
            string key = _bufferedSprites.ElementAt(index).Key;
            _currentUsage -= _bufferedSprites[key].texture.width * _bufferedSprites[key].texture.height;
            _bufferedSprites.Remove(key);
        }


        public new string ToString()
        {
            // Integer percent: 10,368,000 used of 20,736,000 gives 50.
            return string.Format("Usage : {0}%, remove strategy : {1}", _currentUsage * 100 / _availableSizeForSprites, _removeStrategy);
        }

        public void SetRemoveStrategy(SpriteBufferRemoveStrategy remStrategy)
        {
            _removeStrategy = remStrategy;
        }

        /// <summary>
        /// Destroys the textures of size-keyed sprites only; theme sprites stay cached. Budget and
        /// size limit are recomputed from the current screen, and the strategy returns to
        /// RandomRemove.
        /// </summary>
        public void Clean()
        {
            foreach (var bufferedSprite in _bufferedSprites)
            {
                GameObject.Destroy(bufferedSprite.Value.texture);
            }
            _bufferedSprites = new Dictionary<string, Sprite>();
            _availableSizeForSprites = Screen.width * Screen.height * NumberOfTime;
            _currentUsage = 0;
            _bufferedSprites = new Dictionary<string, Sprite>();
            _spriteSizeLimit = Screen.width + Screen.height;
            _removeStrategy = SpriteBufferRemoveStrategy.RandomRemove;
        }
    }
}
