using System;
using System.Collections;
using System.Xml.Serialization;
using System.IO;

namespace _3D_FileExplorer
{

    /* Nodo raíz XML que guarda la lista de entradas */
    [XmlRoot("ContentRating")]
    public class ContentRating
    {
        /// <summary>
        /// The untyped ArrayList needs XmlArrayItem to map each "entry" element inside the "Entry"
        /// wrapper to REntry.
        /// </summary>
        [XmlArray("Entry")]
        [XmlArrayItem("entry", typeof(REntry))]
        public ArrayList contRat; // guarda en objetos todas las entradas que hay en el XML

        public ContentRating()
        {
            contRat = new ArrayList();
        }

        // método para aumentar la lista de entradas
        public int AddEntry(REntry entry)
        {
            return contRat.Add(entry);
        }

        // Método que retorna el rating pedido por type
        public float GetRating(string type)
        {
            // The first entry whose type matches exactly wins. The comparison is case-sensitive,
            // and later duplicates are never read.
            foreach (REntry entry in contRat)
            {
                if (entry.type == type)
                    return entry.value;
            }

            // An unknown type gets the neutral rating 1.0.
            return 1.0f; // -> No encuentra la entrada significa que su valor es 1
        }

        // Sistema para escribir objetos a formato XML
        public static void SerializeToXML(ContentRating cr)
        {
            // 1. Se crea un objeto serializer, y se le informa del tipo de objetos a serializar
            XmlSerializer SerializerObj = new XmlSerializer(typeof(ContentRating));

            // 2. StreamWriter Si se desea escribir al disco
            //    StreamReader Si se desea leer del  disco
            TextWriter WriteFileStream = new StreamWriter(Environment.CurrentDirectory + "/XMLfiles/contentRating.xml");
            // 3. Se llama al método serializar del serializer y se le pasan los parámetros,
            //    el "stream" (para escribir a un archivo) y el objeto a guardar
            SerializerObj.Serialize(WriteFileStream, cr);
            // Closing flushes the buffered text. Without it, the file can be left empty or cut
            // short.
            WriteFileStream.Close(); // obligatorio cerrar
        }
        // Sistema para leer objetos desde formato XML
        public static ContentRating DeserializeFromXML()
        {
            // 1. Se crea un objeto serializer, y se le informa del tipo de objetos a deserializar
            XmlSerializer serializer = new XmlSerializer(typeof(ContentRating));

            // The path is relative to the current directory. A missing file or folder throws
            // instead of returning an empty list.
            using (TextReader ReadFileStream = new StreamReader(Environment.CurrentDirectory + "/XMLfiles/contentRating.xml"))
            {
                return (ContentRating)serializer.Deserialize(ReadFileStream);
            }
        }
    }    
    

    /* Nodo entrada XML que guarda la información extraída del fichero.
     *  Está relacionado con la clase Widget para tener acceso a la información que necesita para generar el símbolo   */
    public class REntry
    {
        [XmlAttribute("type")]
        public String type; // tipo de contenido de la entrada

        [XmlAttribute("rating")]
        public float value; // valor del rating del contenido de la entrada

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create entries while reading.
        /// </summary>
        public REntry()
        { }

        public REntry(String type, float value)
        {
            this.type = type;
            this.value = value;
        }
    }

}
