/*
 * Walks an XML string tag by tag with a cursor instead of building a tree. Each Read finds the
 * next '<' and takes the tag name up to the first space or '>'. A leading '/' marks a closing tag.
 * For an opening tag, the trimmed text up to the next '<' is stored in content. Read(endingTag)
 * returns false once the named closing tag is reached, so a loop can stop at the end of an
 * element.
 */
using System;
using UnityEngine;

public class XMLParser
{
    public bool isOpeningTag;
    private int idx;
    public string tagName = string.Empty;
    public string content = string.Empty;
    private string xmlString = string.Empty;

    public XMLParser(string newXmlString)
    {
        this.xmlString = newXmlString;
    }

    private int IndexOf(char c, int startIndex)
    {
        for (int i = startIndex; i < this.xmlString.Length; i++)
        {
            if (this.xmlString[i] == c)
            {
                return i;
            }
        }
        return -1;
    }

    public bool Read()
    {
        // Once no '<' is found, idx stays -1 and every later call returns false.
        if (this.idx > -1)
        {
            this.idx = this.xmlString.IndexOf("<", this.idx);
        }
        if (this.idx == -1)
        {
            return false;
        }
        this.idx++;
        int tagEnd = this.IndexOf('>', this.idx);
        int nameEnd = this.IndexOf(' ', this.idx);
        if ((nameEnd == -1) || (tagEnd < nameEnd))
        {
            nameEnd = tagEnd;
        }
        if (tagEnd == -1)
        {
            return false;
        }
        // Example: '<item id="3">5</item>' gives tagName 'item', since the name ends at the space,
        // and content '5'.
        this.tagName = this.xmlString.Substring(this.idx, nameEnd - this.idx);
        this.idx = tagEnd;
        if (this.tagName.StartsWith("/"))
        {
            this.isOpeningTag = false;
            this.tagName = this.tagName.Remove(0, 1);
        }
        else
        {
            this.isOpeningTag = true;
        }
        if (this.isOpeningTag)
        {
            int nextTagStart = this.xmlString.IndexOf("<", this.idx);
            if (nextTagStart == -1)
            {
                return false;
            }
            this.content = this.xmlString.Substring(this.idx + 1, (nextTagStart - this.idx) - 1);
            this.content = this.content.Trim();
        }
        return true;
    }

    public bool Read(string endingTag)
    {
        bool result = this.Read();
        if ((this.tagName.ToUpper() == endingTag.ToUpper()) && !this.isOpeningTag)
        {
            result = false;
        }
        return result;
    }
}
