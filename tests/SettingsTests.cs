/*
 * Round-trips Parameters and ContentRating through their XML files under XMLfiles in the working
 * folder. Each check may overwrite the file, so RoundTrip keeps its text first and writes it back
 * in finally, even when an assertion fails.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace _3D_FileExplorer.Tests
{
    public class SettingsTests
    {
        // writes a settings file and reads it back, then puts the shipped file back
        static void RoundTrip(string file, Action check)
        {
            string path = Path.Combine(Environment.CurrentDirectory, "XMLfiles", file), shipped = File.ReadAllText(path);
            try
            {
                check();
            }
            finally
            {
                File.WriteAllText(path, shipped);
            }
        }

        [Fact]
        public void ParametersGoThroughTheirXmlFile()
        {
            Parameters shipped = Parameters.DeserializeFromXML();
            // The shipped file turns keyboard control on and starts at %userprofile%.
            Assert.True(shipped.keyBoardControl);
            Assert.Equal("%userprofile%", shipped.defaultPath);

            RoundTrip("parameters.xml", () =>
            {
                Parameters.SerializeToXML(new Parameters { keyBoardControl = false, maxFiles = 7, diffuseColor = new Color(10, 20, 30) });
                Parameters read = Parameters.DeserializeFromXML();
                Assert.False(read.keyBoardControl);
                Assert.Equal(7, read.maxFiles);
                // The color comes back with alpha 255, because Color(r, g, b) makes an opaque
                // color.
                Assert.Equal(new byte[] { 10, 20, 30, 255 }, new[] { read.diffuseColor.R, read.diffuseColor.G, read.diffuseColor.B, read.diffuseColor.A });
            });
        }

        [Fact]
        public void ContentRatingGoesThroughItsXmlFileAndRatesAnUnknownTypeOne()
        {
            Assert.Equal(1.4f, ContentRating.DeserializeFromXML().GetRating("jpg"));

            RoundTrip("contentRating.xml", () =>
            {
                ContentRating rating = new ContentRating();
                rating.AddEntry(new REntry("dat", 1.9f));
                ContentRating.SerializeToXML(rating);
                ContentRating read = ContentRating.DeserializeFromXML();
                Assert.Equal(1.9f, read.GetRating("dat"));
                // The written file lists only dat, so jpg, rated 1.4 in the shipped file, now
                // falls to 1 as an unknown type.
                Assert.Equal(1.0f, read.GetRating("jpg"));
            });
        }
    }
}
