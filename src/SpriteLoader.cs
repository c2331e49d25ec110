/*
 * Caches sprites loaded from Resources, keyed by load path, a backslash and the sprite name, for
 * later lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class SpriteLoader : Singleton<SpriteLoader>
{
    private Dictionary<string, Sprite> mSpriteDict = new Dictionary<string, Sprite>();

    public void PreloadSprite(string path)
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>(path);
        foreach(Sprite sprite in sprites)
        {
            // Path UI and sprite coin give the key UI\coin; loading the same path twice makes Add
            // throw.
            mSpriteDict.Add(path+ '\\'+ sprite.name, sprite); 
        }
    }


    public Sprite GetSprite(string name) 
    { 
        if (!mSpriteDict.ContainsKey(name)) 
        { 
            return null; 
        } return mSpriteDict[name]; 
    }

}
