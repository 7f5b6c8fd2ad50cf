/*
 * At start, reads the string from the Text component on the input object, upper-cases it, and lays
 * out matching glyph prefabs left to right under this object. Spaces advance the pen by 50 units.
 * Each glyph is centred one radius past the pen and advances it by two radii.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class FontTranslate : MonoBehaviour
{
    public GameObject input;
    string text;

    [Serializable]
    public struct DictionaryEntry
    {
        public string key;
        public GameObject entry;
    }

    public List<DictionaryEntry> dictionary;
    public Dictionary<string, GameObject> glyphDictionary = new Dictionary<string, GameObject>();

    float widthIterator;

    GameObject dummyObject;

    // Use this for initialization
    void Start ()
    {
        foreach (DictionaryEntry entry in dictionary)
        {
            glyphDictionary.Add(entry.key, entry.entry);
        }

        text = input.GetComponent<Text>().text;
        // Upper-casing lets the dictionary hold only upper-case keys. Any other character without
        // an entry throws when looked up.
        text = text.ToUpper();

        widthIterator = 0f;


        for (int i = 0; i < text.Length; i++)
        {
            if (text.Substring(i, 1) == " ")
            {
                widthIterator += 50f;
            }
            else
            {
                dummyObject = Instantiate(glyphDictionary[text.Substring(i, 1)]);
                dummyObject.transform.SetParent(transform);
                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(widthIterator + dummyObject.GetComponent<GlyphInfo>().radius, 0f);
                // For example, glyphs with radius 25 and 15 are centred at 25 and 65, leaving the
                // pen at 80.
                widthIterator += dummyObject.GetComponent<GlyphInfo>().radius * 2f;
            }
        }
        
        
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
