/*
 * Checks the assembly's compiled WPF resources. ReadComponentResources unpacks the
 * SolleNix.g.resources manifest stream into raw bytes by key, and each test reads from that
 * dictionary. One test looks up a list of paths by exact key. The others decode the theme and
 * window BAML as text and search it for names the code relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using Quabetro.Visualization;
using Xunit;

namespace SolleNix.Tests
{
    /// <summary>
    /// The component resources that the window, its skins and the dialogs load by path.
    /// </summary>
    public class ComponentResourcesTests
    {
        /// <summary>
        /// The resources are read again on every call; SolleNixUtils is used only to find the
        /// assembly that holds them.
        /// </summary>
        private static Dictionary<string, byte[]> ReadComponentResources()
        {
            var resources = new Dictionary<string, byte[]>();
            using (Stream stream = typeof(SolleNixUtils).Assembly.GetManifestResourceStream("SolleNix.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                IDictionaryEnumerator entries = reader.GetEnumerator();
                while (entries.MoveNext())
                {
                    // GetResourceData gives back the stored bytes without building objects, and
                    // the resource type name is thrown away.
                    reader.GetResourceData((string)entries.Key, out _, out byte[] data);
                    resources.Add((string)entries.Key, data);
                }
            }
            return resources;
        }

        [Fact]
        public void EveryComponentResourceTheCodeNamesIsBuiltIn()
        {
            string[] named =
            {
                "themes/generic.baml", "rendalorwindow.baml", "skins/midnight.baml", "skins/sunshine.baml",
                "applicationresources/controlsstyle.baml",
                "images/rendalor_red_trans.png", "images/elneto_horz.png", "images/default.png", "images/alert.png",
                "images/error.png", "images/checkmark.png", "images/question.png", "images/recentdocstemp.png",
                "images/desktop.png", "images/computer.png", "images/mynet.png", "images/mydocumenttemp.png",
                "images/folderclosed.png", "images/network_drive.png", "images/cd_drive.png", "images/hard_drive.png"
            };

            // Except leaves the named paths that have no matching key, so an empty result means
            // every one is present, and a failure lists the missing ones.
            Assert.Empty(named.Except(ReadComponentResources().Keys));
        }

        [Fact]
        public void ThemeMergesTheWindowDictionaryByItsFullComponentPath()
        {
            // SetSkin reloads each merged dictionary from its Source as a relative component Uri.
            string generic = Encoding.UTF8.GetString(ReadComponentResources()["themes/generic.baml"]);

            // Searching the decoded bytes finds the path only where it is stored as text, and the
            // ordinal comparison makes the case significant.
            Assert.Contains("/SolleNix;component/RendalorWindow.xaml", generic, StringComparison.Ordinal);
        }

        [Fact]
        public void FrameHoldsEveryPartTheWindowUsesWithoutACheck()
        {
            string frame = Encoding.UTF8.GetString(ReadComponentResources()["rendalorwindow.baml"]);

            foreach (string part in new[] { "PART_CustomFrame", "PART_TitleBar", "_titleCommand", "_restore", "_maximize",
                "_minimize", "_close", "_icon", "RendalorWindowStyle", "PART_ResizeBorderLeft", "PART_ResizeBorderTopLeft", "PART_ResizeBorderTop", "PART_ResizeBorderTopRight",
                "PART_ResizeBorderRight", "PART_ResizeBorderBottomRight", "PART_ResizeBorderBottom", "PART_ResizeBorderBottomLeft" })
            {
                // Each check proves only that the name appears somewhere in the frame BAML, not
                // where it appears or what element carries it.
                Assert.Contains(part, frame, StringComparison.Ordinal);
            }
            // The title-bar menu items are told apart by header; BAML writes each value after its length.
            foreach (string header in new[] { "Restore", "Maximize", "Minimize", "Close" })
            {
                // For "Restore" the searched text is the character with code 7 followed by
                // "Restore", so it matches a stored value of exactly that word and not a longer
                // one such as "Restored", whose prefix would be 8.
                Assert.Contains((char)header.Length + header, frame, StringComparison.Ordinal);
            }
        }
    }
}
