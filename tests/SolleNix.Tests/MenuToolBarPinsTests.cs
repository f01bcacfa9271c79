/*
 * Round-trips toolbar pin lists through Serializer using one temporary file per test. xUnit
 * creates a new instance for each test and calls Dispose afterwards, which deletes the file. The
 * tests fix the file layout, check that a save overwrites rather than appends, and check that
 * empty input gives an empty file and a non-null empty list.
 */
using System.Collections.Generic;
using System.IO;
using Quabetro.Visualization;
using Xunit;

namespace SolleNix.Tests
{
    /// <summary>
    /// The menu's toolbar pins are kept through Serializer, one menu path per line.
    /// </summary>
    public class MenuToolBarPinsTests : System.IDisposable
    {
        /// <summary>
        /// GetTempFileName already creates an empty file, so each test starts with an existing
        /// file.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void SavedPinsAreReadBackInOrder()
        {
            var pins = new ObjectToSerialize { Paths = new List<string> { "File|Export|PDF", "Edit|Copy", "Help|About" } };

            new Serializer().SerializeObject(_file, pins);

            // Reading the raw lines checks the layout on disk, not just that reading gives back
            // what was saved.
            Assert.Equal(new[] { "File|Export|PDF", "Edit|Copy", "Help|About" }, File.ReadAllLines(_file));
            Assert.Equal(pins.Paths, new Serializer().DeSerializeObject(_file).Paths);
        }

        [Fact]
        public void SavingReplacesThePinsSavedBefore()
        {
            var serializer = new Serializer();
            serializer.SerializeObject(_file, new ObjectToSerialize { Paths = new List<string> { "File|Open", "File|Save" } });

            // The second list is shorter, so any lines left over from the first save would show up
            // when the file is read back.
            serializer.SerializeObject(_file, new ObjectToSerialize { Paths = new List<string> { "Edit|Copy" } });

            Assert.Equal(new[] { "Edit|Copy" }, serializer.DeSerializeObject(_file).Paths);
        }

        [Fact]
        public void NoPinsGiveAnEmptyFileAndAnEmptyList()
        {
            var serializer = new Serializer();

            // Paths is left at its default here, so the serializer must cope with whatever the
            // constructor leaves in it.
            serializer.SerializeObject(_file, new ObjectToSerialize());

            Assert.Equal(0, new FileInfo(_file).Length);
            List<string> paths = serializer.DeSerializeObject(_file).Paths;
            Assert.NotNull(paths);
            Assert.Empty(paths);
        }
    }
}
