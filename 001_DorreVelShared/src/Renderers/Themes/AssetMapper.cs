/*
 * Maps generic asset names to theme-specific file names and keeps a list of sprite-sheet plists.
 * Each plist is stored by AddPlist as "plist:name". load splits it back apart and passes both
 * parts to the shared CCSpriteFrameCache. Map returns the mapped name, or an empty string for an
 * unknown key.
 */
using CocosSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorreVel.Shared.Renderers.Themes
{
    public class AssetMapper
    {
        public Dictionary<string, string> Assets;
        public List<string> Plists;

        public AssetMapper()
        {
            Plists = new List<string>();
            Assets = new Dictionary<string, string>();
        }

        ~AssetMapper()
        {
            unload();
        }

        public AssetMapper(Dictionary<string,string> mapping) : this()
        {
            Add(mapping);
        }

        /// <summary>
        /// The values are joined by a colon, so ("ui.plist", "ui") is stored as "ui.plist:ui" and
        /// load later calls AddSpriteFrames("ui.plist", "ui").
        /// </summary>
        public void AddPlist(string plist,string name)
        {
            Plists.Add(plist + ":" + name);
        }

        /// <summary>
        /// An existing key is overwritten, so the last mapping added for a generic name wins.
        /// </summary>
        public void Add(string generic,string mapping)
        {
            if (!Assets.ContainsKey(generic))
            {
                Assets.Add(generic, mapping);
            } else {
                Assets[generic] = mapping;
            }
        }

        /// <summary>
        /// Merges with the same overwrite rule as the single-pair Add.
        /// </summary>
        public void Add(Dictionary<string,string> mappings)
        {
            foreach(KeyValuePair<string, string> pair in mappings)
            {
                if (!Assets.ContainsKey(pair.Key))
                {
                    Assets.Add(pair.Key, pair.Value);
                } else {
                    Assets[pair.Key] = pair.Value;
                }
            }
        }

        public void load()
        {
            foreach(string plist in Plists)
            {
                if (plist.Contains(":"))
                {
                    string[] parts = plist.Split(':');
                    CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames(parts[0],parts[1]);
                }
            }
        }

        public void unload()
        {
            foreach(string plist in Plists)
            {
                if (plist.Contains(":"))
                {
                    string[] parts = plist.Split(':');
                }
            }
        }

        public string Map(string generic)
        {
            if (Assets.ContainsKey(generic))
            {
                return Assets[generic];
            } else {
                return "";
            }
        }
    }
}
