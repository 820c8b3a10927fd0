/*
 * Checks the save helpers and the logger on their own, with no server or scene. SaveManagerTests
 * shows that empty values, empty keys and null objects write nothing to PlayerPrefs, so loads give
 * back the caller's fallback, and that a list round-trips with its order intact. LogTests shows
 * the level filter drops lines below the minimum before either ReceivedLog or the Unity console
 * sees them, and that kept lines reach the console tagged with their level.
 */
using System.Collections.Generic;
using JellyTools.Logs;
using JellyTools.SaveManger;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    public class SaveManagerTests : EngineTest
    {
        [Fact]
        public void EmptyKeysAndValuesAreNotSaved()
        {
            JellySaveManager.SaveString("name", "");
            JellySaveManager.SaveString("", "value");
            // A null object counts as empty as well, so nothing is written under "list".
            JellySaveManager.SaveObject("list", null);

            Assert.False(PlayerPrefs.HasKey("name"));
            Assert.False(PlayerPrefs.HasKey(""));
            // Loading an empty key returns the fallback rather than any stored value.
            Assert.Equal("fallback", JellySaveManager.Load("", "fallback"));
            Assert.Null(JellySaveManager.Load<List<int>>("list", null));
        }

        [Fact]
        public void AnObjectIsSavedAsJsonAndReadBack()
        {
            // The items are out of order on purpose, so the check below also proves the order
            // survives the save.
            JellySaveManager.SaveObject("list", new List<int> { 3, 1, 2 });

            Assert.Equal(new List<int> { 3, 1, 2 }, JellySaveManager.Load<List<int>>("list", null));
        }
    }

    public class LogTests : EngineTest
    {
        [Fact]
        public void LinesBelowTheMinimumLevelAreDroppedAndTheRestReachTheConsoleByLevel()
        {
            var console = new List<string>();
            // Each console line is stored as "type: text", where type is Unity's LogType, so the
            // logger's Warn shows up as "Warning".
            Application.logMessageReceived += (text, stack, type) => console.Add(type + ": " + text);
            var received = new List<LogLevelType>();
            var logger = new UnityLogger("Test") { MinLogLevel = LogLevelType.Warn };
            logger.ReceivedLog += (level, text) => received.Add(level);

            // Below the Warn minimum, so it must be dropped; the format argument is filled in, as
            // "careful 2" checks for the next line.
            logger.Log("quiet {0}", LogLevelType.Log, 1);
            logger.Log("careful {0}", LogLevelType.Warn, 2);
            logger.Log("broken", LogLevelType.Error);

            Assert.Equal(new[] { LogLevelType.Warn, LogLevelType.Error }, received);
            // Two lines, not three, shows the dropped line never reached the console either.
            Assert.Equal(2, console.Count);
            // Only the prefix is checked: the logger's name in brackets, then the start of the
            // level tag.
            Assert.StartsWith("Warning: [Test] [WARN", console[0]);
            Assert.EndsWith("careful 2", console[0]);
            Assert.StartsWith("Error: [Test] [ERROR", console[1]);
        }

    }
}
