/*
 * Builds a horizontal banner of glyph images from text, centres it on its parent, then fades and
 * destroys it. CreateDictionary must run before ConstructTag, because each character is looked up
 * in glyphDictionary. ConstructTag must also run before the first Update: timer starts at zero,
 * and Update would otherwise destroy the object at once. After ConstructTag sets the timer to 2,
 * the banner stays opaque for two seconds, fades over two more, then is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EventArrange : MonoBehaviour
{
    /// <summary>
    /// Running x position for the next glyph, in unscaled canvas units. It is never reset, so a
    /// second ConstructTag call continues after the first tag's width.
    /// </summary>
    float sizeMeasure;
    float prevSize;
    int increment;
    [Serializable]
    public struct DictionaryEntry
    {
        public string key;
        public GameObject entry;
    }

    public List<DictionaryEntry> dictionary;
    /// <summary>
    /// Filled by CreateDictionary from the inspector list, keyed by single characters.
    /// </summary>
    public Dictionary<string, GameObject> glyphDictionary = new Dictionary<string, GameObject>();

    public string eventName;
    public string playerName;

    GameObject dummyObject;

    float timer;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Halving deltaTime makes the timer of 2 last four seconds: two while it falls from 2 to
        // 1, then two of fading.
        timer -= Time.deltaTime / 2f;

        if (timer <= 0f)
        {
            Destroy(gameObject);
        }
        else if (timer <= 1f)
        {
            Image[] images = GetComponentsInChildren<Image>();

            foreach (Image i in images)
            {
                
                // Alpha follows the timer from 1 down to 0 while the RGB channels are kept.
                i.color = new Color(i.color.r, i.color.g, i.color.b, timer);
            }
        }
    }

    public void CreateDictionary()
    {
        foreach (DictionaryEntry c in dictionary)
        {
            // Dictionary.Add throws on a duplicate key, so duplicate list keys or a second call to
            // CreateDictionary raise an exception.
            glyphDictionary.Add(c.key, c.entry);
        }
    }

    public void ConstructTag(string input)
    {
        for (int i = 0; i < input.Length; i++)
        {
            if (input.Substring(i, 1) == " ")
            {
                sizeMeasure += 50f;
                
            }
            else
            {
                // Characters are not upper-cased here, so keys must match exactly. Any character
                // without an entry throws KeyNotFoundException.
                dummyObject = Instantiate(glyphDictionary[input.Substring(i, 1)]);
                dummyObject.transform.SetParent(transform, false);
                // The glyph's centre sits one radius past the running edge. For example, glyphs
                // with radius 20 then 30 land at x 20 and 70, and sizeMeasure ends at 100.
                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(sizeMeasure + (prevSize + dummyObject.GetComponent<GlyphInfo>().radius), 0f);
                dummyObject.GetComponent<Image>().color = new Color(1f, 0f, 0f);

                sizeMeasure += dummyObject.GetComponent<GlyphInfo>().radius * 2f;
            }
        }

        transform.localScale = new Vector3(0.2211f, 0.2211f);
        
        // The results include this object's own RectTransform as well as every glyph, so each
        // shifts left by half the total width.
        RectTransform[] rs = GetComponentsInChildren<RectTransform>();

        foreach (RectTransform r in rs)
        {
            r.anchoredPosition = new Vector2(r.anchoredPosition.x - sizeMeasure / 2f, r.anchoredPosition.y);
        }

        // Moving the parent back right cancels its own shift from the loop above. The net effect
        // is that only the glyphs move, centring them on the parent: a width of 200 moves each
        // glyph 100 left.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x + sizeMeasure / 2f, GetComponent<RectTransform>().anchoredPosition.y);

        timer = 2f;
    }

    /// <summary>
    /// Lays out the event name in blue, a 50-unit gap, then the player name in red. It then centres
    /// and times the banner exactly like the single-string version.
    /// </summary>
    public void ConstructTag(string eventName, string playerName)
    {
            for (int i = 0; i < eventName.Length; i++)
            {
            print(eventName.Substring(i, 1));
                if (eventName.Substring(i, 1) == " ")
                {
                    sizeMeasure += 50f;
                
                }
                else
                {
                    dummyObject = Instantiate(glyphDictionary[eventName.Substring(i, 1)]);
                    dummyObject.transform.SetParent(transform, false);
                print(sizeMeasure);
                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(sizeMeasure + (prevSize + dummyObject.GetComponent<GlyphInfo>().radius), 0f);
                    dummyObject.GetComponent<Image>().color = new Color(0f, 0f,1f);

                    sizeMeasure += dummyObject.GetComponent<GlyphInfo>().radius * 2f;
                }
            }
        sizeMeasure += 50f;
        for (int i = 0; i < playerName.Length; i++)
        {
            print(playerName.Substring(i, 1));
            if (playerName.Substring(i, 1) == " ")
            {
                sizeMeasure += 50f;

            }
            else
            {
                dummyObject = Instantiate(glyphDictionary[playerName.Substring(i, 1)]);
                dummyObject.transform.SetParent(transform, false);

                dummyObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(sizeMeasure + (prevSize + dummyObject.GetComponent<GlyphInfo>().radius), 0f);
                dummyObject.GetComponent<Image>().color = new Color(1f, 0f, 0f);

                sizeMeasure += dummyObject.GetComponent<GlyphInfo>().radius * 2f;
            }
        }

        transform.localScale = new Vector3(0.2211f, 0.2211f);
        print(sizeMeasure);
        RectTransform[] rs = GetComponentsInChildren<RectTransform>();

            foreach (RectTransform r in rs)
            {
                r.anchoredPosition = new Vector2(r.anchoredPosition.x - sizeMeasure / 2f, r.anchoredPosition.y);
            }

            GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x + sizeMeasure / 2f, GetComponent<RectTransform>().anchoredPosition.y);

            timer = 2f;
        
    }
}
