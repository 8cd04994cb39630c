/*
 * Reads the JerryPosition setting from the App.config beside the test binaries and checks it
 * against the board graph built by Map.Initialize.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TomAndJerryGame.Class;
using Xunit;

namespace TomAndJerryGame.Tests
{
    public class AppConfigTests
    {
        [Fact]
        public void JerryPositionPlacesSixteenJerriesOnFreeBoardPoints()
        {
            Map.Initialize();
            var setting = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "App.config"))
                .Descendants("add").Single(add => (string)add.Attribute("key") == "JerryPosition");
            var positions = ((string)setting.Attribute("value")).Split(',').Select(p => Convert.ToInt32(p)).ToList();

            // Counting distinct values means two entries on the same point count only once.
            Assert.Equal(16, positions.Distinct().Count());
            Assert.All(positions, position => Assert.True(Map.Items.ContainsKey(position)));
            // 1, 4 and 5 are the toms' starting points.
            Assert.Empty(positions.Intersect(new[] { 1, 4, 5 }));
        }
    }
}
