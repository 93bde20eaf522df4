/*
 * Reads an XML file and collects a version and a path for one device type into an
 * InfoUpdateProgramm, which the constructor hands back through its ref parameter. The device type
 * selects the element name to look for. ReadXML then streams the file and turns collection on
 * inside that element.
 */
using System;
using System.Xml;

namespace Base
{
    public class CXml
    {
        private string m_strXmlDoc;
        private TypeProgramm m_Type;
        private bool bGetData = false;
        private string m_strTypeProgramm = string.Empty;
                
        public CXml(string strPath, TypeProgramm type, TypeDeviceGM device, ref InfoUpdateProgramm programm)
        {
            m_Type = type;
            m_strXmlDoc = strPath;

            // Each handled TypeDeviceGM value maps to the element name searched for; any other
            // value leaves the name unset.
            if (device == TypeDeviceGM.GMV2Grand)
            {
                m_strTypeProgramm = "GMV2Grand"; 
            }
            else if (device == TypeDeviceGM.GMApc)
            {
                m_strTypeProgramm = "GMApc"; 
            }
            else if (device == TypeDeviceGM.GMV2_UpdateSoft)
            {
                m_strTypeProgramm = "GMV2_UpdateSoft"; 
            }
            else if (device == TypeDeviceGM.GMV2_PU)
            {
                m_strTypeProgramm = "GMV2_PU"; 
            }
            else if (device == TypeDeviceGM.GMV2Mag)
            {
                m_strTypeProgramm = "GMV2Mag"; 
            }
            else if (device == TypeDeviceGM.GM125)
            {
                m_strTypeProgramm = "GM125"; 
            }

            programm = this.ReadXML();

        }

        protected InfoUpdateProgramm ReadXML()
        {
            InfoUpdateProgramm programm = new InfoUpdateProgramm();
            XmlReader reader = null;
            try
            {
                XmlReaderSettings set = new XmlReaderSettings();
                // Character checking is off, so characters outside the XML character set do not
                // stop the read.
                set.CheckCharacters = false;
                reader = XmlReader.Create(m_strXmlDoc, set);

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            // Collection turns on at the device element and stays on through its
                            // Ver and Path children. Any other element start turns it off, and end
                            // tags change nothing.
                            if (m_strTypeProgramm == reader.Name)
                            {
                                bGetData = true;
                            }
                            else if (reader.Name != "Ver" && reader.Name != "Path")
                            {
                                bGetData = false;
                            }

                            break;

                        case XmlNodeType.Text:

                            if (bGetData)
                            {
                                // Element text goes to SetVer and XML comment text to SetPath. For
                                // <GMApc><Ver>text</Ver><!--text--></GMApc>, the text reaches
                                // SetVer and the comment reaches SetPath.
                                programm.SetVer(reader.Value);                         
                            }

                            break;

                        case XmlNodeType.Comment:

                            if (bGetData)
                            {
                                programm.SetPath(reader.Value);
                            }
                            break;
                    }
                }
                reader.Close();
                return programm;
            }
            catch (Exception exc)
            {
                // On a file or parse error, the error is logged and whatever was collected before
                // it is returned.
                CError.WriteErrorFile(exc, false);
                if (reader != null)
                    reader.Close();
                return programm;
            }
        }
    }
}
