/*
 * Holds the program's settings with their defaults and writes or reads them as XML in
 * XMLfiles/parameters.xml under the current directory through XmlSerializer. Public fields are
 * what gets serialized, so a field missing from the file keeps the default set here.
 */
using System.Xml.Serialization;
using System.IO;
using System;
using Microsoft.Xna.Framework.Graphics;

namespace _3D_FileExplorer
{
    // Format of serialized and deserialized xml file.
    public class Parameters
    {
        public bool keyBoardControl = true;

        public float radiusDifference = 0.4f;

        public float emptyBranchOverlap = 2.0f; // This is used when there is only three children inside single branch.

        public float firstObjectOffset = 3.0f;

        public float spaceBetweenObjects = 2.0f;

        public bool enableCameraDollyIn = true;

        public float cameraSpeed = 2.0f;

        /// <summary>
        /// The environment variable stays literal text; nothing here expands it.
        /// </summary>
        public string defaultPath = @"%userprofile%";

        public int defaultBranchLevel = 3;

        public Color diffuseColor = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Added to the camera animation's progress on each update; 0.01 makes a dolly about 101
        /// updates long.
        /// </summary>
        public float DollyInSpeed = 0.01f;

        public bool ContentRating = true;

        public int maxFiles = 1000;

        public int maxDirs = 1000;

        public int cylinderFaces = 20;

        public Parameters()
        {
        }
        // Serialization and deserialization functions. 
        public static void SerializeToXML(Parameters par)
        {

            XmlSerializer xs = new XmlSerializer(typeof(Parameters));
            // StreamWriter creates or overwrites the file, and the XMLfiles folder must already
            // exist.
            TextWriter tw = new StreamWriter(Environment.CurrentDirectory + @"/XMLfiles/parameters.xml");

            xs.Serialize(tw, par);
            tw.Close();
        }
        public static Parameters DeserializeFromXML()
        {

            XmlSerializer xs = new XmlSerializer(typeof(Parameters));
            using (TextReader tr = new StreamReader(Environment.CurrentDirectory + @"/XMLfiles/parameters.xml"))
            {
                return (Parameters)xs.Deserialize(tr);
            }
        }
    }
}
