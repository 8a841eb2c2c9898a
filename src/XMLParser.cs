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

    private int IndexOf(char _c, int _i)
    {
        for (int i = _i; i < this.xmlString.Length; i++)
        {
            if (this.xmlString[i] == _c)
            {
                return i;
            }
        }
        return -1;
    }

    public bool Read()
    {
        if (this.idx > -1)
        {
            this.idx = this.xmlString.IndexOf("<", this.idx);
        }
        if (this.idx == -1)
        {
            return false;
        }
        this.idx++;
        int num = this.IndexOf('>', this.idx);
        int num2 = this.IndexOf(' ', this.idx);
        if ((num2 == -1) || (num < num2))
        {
            num2 = num;
        }
        if (num == -1)
        {
            return false;
        }
        this.tagName = this.xmlString.Substring(this.idx, num2 - this.idx);
        this.idx = num;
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
            int num3 = this.xmlString.IndexOf("<", this.idx);
            if (num3 == -1)
            {
                return false;
            }
            this.content = this.xmlString.Substring(this.idx + 1, (num3 - this.idx) - 1);
            this.content = this.content.Trim();
        }
        return true;
    }

    public bool Read(string endingTag)
    {
        bool flag = this.Read();
        if ((this.tagName.ToUpper() == endingTag.ToUpper()) && !this.isOpeningTag)
        {
            flag = false;
        }
        return flag;
    }
}
