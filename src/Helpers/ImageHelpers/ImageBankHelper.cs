/*
 * Stores decoded images in a LimitedSizeDictionary created with a size of 50, keyed by content
 * hash, and keeps a separate map from file path to hash. Add decodes raw bytes into a sprite and
 * hashes them with SHA-1 unless a hash is supplied. Because the path map is kept apart from the
 * bank, a path can keep its hash after the bank no longer holds that sprite, which
 * IsPictureDisappearFromBank reports.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Assets.Scripts.Framework;
using UnityEngine;

namespace Assets.Scripts.Helpers.ImageHelpers
{
    public class ImageBankHelper
    {	
        private SHA1CryptoServiceProvider _sha1 = new SHA1CryptoServiceProvider();
        private LimitedSizeDictionary<string, Sprite> _bank = new LimitedSizeDictionary<string, Sprite>(50);
        private Dictionary<string,string> _pathToHash = new Dictionary<string,string>();  
	
        public ImageBankHelper()
        { }
	
        public string Add(byte[] array,string path, string hash = null)
        {
            if(path == null || path == string.Empty)
            {
                return null;
            } 
            if(array == null || array.Length == 0) {
                // Empty data still records the path, with a null hash, so PathToHashContainKey is
                // true while GetHashFromPath returns null.
                hash = null;
            } else {
                if(string.IsNullOrEmpty(hash))
                    hash = BitConverter.ToString(_sha1.ComputeHash(array));
                // A failed decode stores null under the hash.
                _bank[hash] = TransformToSprite(array);
            }
            _pathToHash[path] = hash;	
            return hash;
        }
        public bool AddSprite(Sprite sprite, string hash)
        {
            // Adds only when the hash is not empty and has no non-null sprite yet, so an existing
            // sprite is never replaced.
            if(!string.IsNullOrEmpty(hash) && GetImageFromHash(hash) == null) {
                _bank[hash] = sprite;
                return true;
            }
            return false;
        }
	
        public Sprite GetImageFromHash(string hash)
        {
            if(string.IsNullOrEmpty(hash))
                return null;
            if(_bank.ContainsKey(hash)) {
                return _bank[hash];
            }
            return null;
        }
        public Sprite GetImageFromPath(string path)
        {
            if(GetHashFromPath(path) != null) {
                return GetImageFromHash(_pathToHash[path]);
            }
            return null;
        }
	
        public string GetHashFromPath(string path)
        {
            if(string.IsNullOrEmpty(path))
                return null;
            if (_pathToHash.ContainsKey(path)) {
                return _pathToHash[path];
            }
            return null;
        }
        public bool PathToHashContainKey(string path)
        {
            if(string.IsNullOrEmpty(path))
                return false;
            return _pathToHash.ContainsKey(path);
        }
	
        private Sprite TransformToSprite(byte[] arr)
        {
            try{
                // The 2 x 2 size is a placeholder; LoadImage resizes the texture to the decoded
                // image. default(Vector2) puts the pivot at the bottom-left corner.
                var t = new Texture2D(2,2);
                t.LoadImage(arr);
                var s = Sprite.Create(t,new Rect(0,0,t.width,t.height), default(Vector2));
                return s;
            }catch{
                return null;
            }
        }
	
        /// <summary>
        /// True only when the path has a non-empty hash that the bank no longer contains; an
        /// unknown path, or one stored with empty data, gives false.
        /// </summary>
        public bool IsPictureDisappearFromBank(string path)
        {
            if(string.IsNullOrEmpty(path))
                return false;
            if(!PathToHashContainKey(path))
                return false;
            var hash = GetHashFromPath(path);
            if(string.IsNullOrEmpty(hash))
                return false;
            if(_bank.ContainsKey(hash)) 
                return false;
            return true;
        }
    }
}
