/*
 * Static helpers for the user settings file and for text layout. UserSettingModel is read from an
 * XML string and written to UserSetting.xml beside the data folder, and GetWidth measures a
 * TextMesh. Both file helpers catch every exception and signal failure by their return value, null
 * or false.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.Text;
using Assets.Scipts.Model;

//xml文件读取
public static class XMLUtil {

	public static byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }

	public static UserSettingModel DeserialUserSettingModel(string xmlString)
	{
		try
		{ 
			XmlSerializer serializer = new XmlSerializer(typeof(UserSettingModel));
			MemoryStream ms = new MemoryStream(StringToUTF8ByteArray(xmlString));
			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// DTDs are rejected and no external resource is resolved while reading.
			readerSettings.ProhibitDtd = true;
			readerSettings.XmlResolver = null;
			XmlReader reader = XmlReader.Create(ms, readerSettings);
            return (UserSettingModel)serializer.Deserialize(reader);
		}
		catch(Exception) { }

		// Any exception from parsing ends here, so callers get null for bad input.
		return null;
	}

	public static float GetWidth(TextMesh mesh)
    {
        float width = 0;
        // Characters the font has no info for add nothing. Advances are summed and then scaled by
        // characterSize and 0.1, so advances of 10 and 12 at characterSize 1 give 2.2.
        foreach (char symbol in mesh.text)
        {
            CharacterInfo info;
            if (mesh.font.GetCharacterInfo(symbol, out info, mesh.fontSize, mesh.fontStyle))
            {
                width += info.advance;
            }
        }
        return width * mesh.characterSize * 0.1f;
    }

    /// <summary>
    /// Overwrites UserSetting.xml in the parent folder of Application.dataPath; returns false if
    /// any exception stopped the write.
    /// </summary>
    public static bool SerialUserSettingModel(UserSettingModel usm)
    {
    	try
    	{
    		XmlSerializer serializer = new XmlSerializer(typeof(UserSettingModel));
            // FileMode.Create truncates an existing file; the path is joined with a backslash.
            Stream fs = new FileStream(Directory.GetParent(Application.dataPath).FullName + "\\UserSetting.xml", FileMode.Create, FileAccess.Write, FileShare.Read);

			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			//指定编码格式，不然会显示会amp;
			xmlWriterSettings.Encoding = new UTF8Encoding(false);
			//保持换行缩进
			xmlWriterSettings.Indent = true;

            using (XmlWriter xmlWriter = XmlWriter.Create(fs, xmlWriterSettings))
            {
                serializer.Serialize(xmlWriter, usm);
            }
            // Closed after the writer, whose Dispose flushes the stream.
            fs.Close();
            return true;
    	}
    	catch(Exception){}
    	return false;
    }


}
