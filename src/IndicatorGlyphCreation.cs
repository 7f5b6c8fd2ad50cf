/*
 * Builds a name tag from glyph prefabs placed along this object's local x axis, then shifts the
 * object left by twice the tag's width. CreateDictionary must run before SetNametag.
 * NormalizeNametag later gives every glyph's SpriteRenderer the default material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class IndicatorGlyphCreation : MonoBehaviour {

    public bool debug;
    [Serializable]
    public struct DictionaryEntry
    {
        public string key;
        public GameObject entry;
    }

    public List<DictionaryEntry> dictionary;
    public Dictionary<string, GameObject> glyphDictionary = new Dictionary<string, GameObject>();

    public string text;
    /// <summary>
    /// Running width in local units: spaces add 0.5, and each glyph adds its radius divided by 20.
    /// </summary>
    float widthIterator;

    public Material defaultMat;
    public bool hidden;

    GameObject dummyObject;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	public void SetNametag(string name)
    {
        text = name;
        text = text.ToUpper();

        widthIterator = 0f;

        if (debug) { 
        print(text);
        }
        for (int i = 0; i < text.Length; i++)
        {
            if (debug)
            {
                print(widthIterator);
            }
            if (text.Substring(i, 1) == " ")
            {
                widthIterator += 0.5f;
            }
            else
            {
                dummyObject = Instantiate(glyphDictionary[text.Substring(i, 1)]);
                if (hidden)
                {
                    // Copying the parent's layer makes the glyphs follow the same layer-based
                    // rendering rules as the tag object.
                    dummyObject.layer = this.gameObject.layer;
                }
                dummyObject.transform.SetParent(transform);
                dummyObject.transform.localScale = new Vector3(2f, 2f, 2f);
                // Scaling the radius by 1/40 puts a radius-20 glyph's centre at 0.5 and advances
                // the width by 1.0.
                dummyObject.transform.localPosition = new Vector3(widthIterator + dummyObject.GetComponent<GlyphInfo>().radius / 40f, 0f, 0f);
                dummyObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                widthIterator += dummyObject.GetComponent<GlyphInfo>().radius / 20f;
            }
        }

        // A tag 3 units wide moves the object to local x −6, keeping its y and z.
        transform.localPosition = new Vector3(-widthIterator * 2f, transform.localPosition.y, transform.localPosition.z);
    }

    public void CreateDictionary()
    {
        foreach (DictionaryEntry entry in dictionary)
        {
            glyphDictionary.Add(entry.key, entry.entry);
        }
    }

    public void NormalizeNametag()
    {
        GlyphInfo[] gs = GetComponentsInChildren<GlyphInfo>();
        foreach(GlyphInfo g in gs)
        {
            g.gameObject.GetComponent<SpriteRenderer>().material = defaultMat;
        }
    }
}
