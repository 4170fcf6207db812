/*
 * In Awake, swaps object textures for language-specific versions when one exists. The first of the
 * French, German, Japanese or Spanish checks that matches picks a folder (fr, de, jp, es). Each
 * object's main texture name is then looked up as "textures/<folder>/<name>" in Resources. A
 * loaded Texture2D replaces the material's main texture; if nothing is found, the original stays.
 * In any other language nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizedTextures : MonoBehaviour
{
    public GameObject[] SourceObjects;

    private void Awake()
    {
        List<GameObject> goList = new List<GameObject>();

        // The checks run in order and only the first match applies, so only one language folder is
        // used.
        if (Utils.IsFrench())
        {
            for (int i = 0; i < goList.Count; i++)
            {
                if (goList[i] != null)
                {
                    // Entries that are null or lack a renderer, material or main texture are
                    // skipped; the rest are swapped the same way as SourceObjects below.
                    if (goList[i].renderer != null && goList[i].renderer.material != null && goList[i].renderer.material.mainTexture != null)
                    {
                        string objectTextureName = goList[i].renderer.material.mainTexture.name;
                        // Example: a texture named "sign" loads "textures/fr/sign"; Resources.Load
                        // returns null when no such asset exists, and the cast keeps it null.
                        var txt = (Texture2D)Resources.Load("textures/fr/" + objectTextureName);
                        if (txt != null)
                            goList[i].renderer.material.mainTexture = txt;
                    }
                }
            }
            if (SourceObjects.Length > 0)
            {
                // Each entry is assumed to have a renderer, a material and a main texture.
                for (int i = 0; i < SourceObjects.Length; i++)
                {
                    string objectTextureName = SourceObjects[i].renderer.material.mainTexture.name;
                    var txt = (Texture2D)Resources.Load("textures/fr/" + objectTextureName);
                    if (txt != null)
                        SourceObjects[i].renderer.material.mainTexture = txt;
                }
            }

            // Frees assets nothing references any more, which can include the textures just
            // replaced.
            Resources.UnloadUnusedAssets();
        }
        else if (Utils.IsGerman())
        {
            for (int i = 0; i < goList.Count; i++)
            {
                if (goList[i] != null)
                {
                    if (goList[i].renderer != null && goList[i].renderer.material != null && goList[i].renderer.material.mainTexture != null)
                    {
                        string objectTextureName = goList[i].renderer.material.mainTexture.name;
                        // Same swap as the French branch, using the de folder.
                        var txt = (Texture2D)Resources.Load("textures/de/" + objectTextureName);
                        if (txt != null)
                            goList[i].renderer.material.mainTexture = txt;
                    }
                }
            }
            if (SourceObjects.Length > 0)
            {
                for (int i = 0; i < SourceObjects.Length; i++)
                {
                    string objectTextureName = SourceObjects[i].renderer.material.mainTexture.name;
                    var txt = (Texture2D)Resources.Load("textures/de/" + objectTextureName);
                    if (txt != null)
                        SourceObjects[i].renderer.material.mainTexture = txt;
                }
            }

            Resources.UnloadUnusedAssets();
        }
        else if (Utils.IsJapanese())
        {
            for (int i = 0; i < goList.Count; i++)
            {
                if (goList[i] != null)
                {
                    if (goList[i].renderer != null && goList[i].renderer.material != null && goList[i].renderer.material.mainTexture != null)
                    {
                        string objectTextureName = goList[i].renderer.material.mainTexture.name;
                        // Same swap as the French branch, using the jp folder.
                        var txt = (Texture2D)Resources.Load("textures/jp/" + objectTextureName);
                        if (txt != null)
                            goList[i].renderer.material.mainTexture = txt;
                    }
                }
            }
            if (SourceObjects.Length > 0)
            {
                for (int i = 0; i < SourceObjects.Length; i++)
                {
                    string objectTextureName = SourceObjects[i].renderer.material.mainTexture.name;
                    var txt = (Texture2D)Resources.Load("textures/jp/" + objectTextureName);
                    if (txt != null)
                        SourceObjects[i].renderer.material.mainTexture = txt;
                }
            }

            Resources.UnloadUnusedAssets();
        }
        else if (Utils.IsSpanish())
        {
            for (int i = 0; i < goList.Count; i++)
            {
                if (goList[i] != null)
                {
                    if (goList[i].renderer != null && goList[i].renderer.material != null && goList[i].renderer.material.mainTexture != null)
                    {
                        string objectTextureName = goList[i].renderer.material.mainTexture.name;
                        // Same swap as the French branch, using the es folder.
                        var txt = (Texture2D)Resources.Load("textures/es/" + objectTextureName);
                        if (txt != null)
                            goList[i].renderer.material.mainTexture = txt;
                    }
                }
            }
            if (SourceObjects.Length > 0)
            {
                for (int i = 0; i < SourceObjects.Length; i++)
                {
                    string objectTextureName = SourceObjects[i].renderer.material.mainTexture.name;
                    var txt = (Texture2D)Resources.Load("textures/es/" + objectTextureName);
                    if (txt != null)
                        SourceObjects[i].renderer.material.mainTexture = txt;
                }
            }

            Resources.UnloadUnusedAssets();
        }
    }

}
