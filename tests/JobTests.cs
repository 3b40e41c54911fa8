using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the example's scene and types lines into it, as a player would.
    /// </summary>
    public class JobTests
    {
        private readonly StringWriter _log = new StringWriter();
        private readonly Host _host;

        public JobTests()
        {
            Console.SetOut(_log);
            _host = new Host();
        }

        private void Type(params string[] lines)
        {
            foreach (var line in lines)
            {
                _host.Execute(line);
            }
        }

        [Fact]
        public void MenusShowTheirTextsAndRunAwayQuits()
        {
            Assert.Equal(new[] { "[Start Fight]", "[How to Play]", "[Jam Credits]", "[Run Away]" }, Engine.Drawn);
            Type("click How to Play");
            Assert.StartsWith("[How to Play:", Engine.Drawn[0]);
            Type("click Back", "click Jam Credits");
            Assert.StartsWith("[Global Game Jam 2019", Engine.Drawn[0]);
            Type("click Back");
            Assert.Equal("[Start Fight]", Engine.Drawn[0]);
            Type("click Run Away");
            Assert.True(Engine.QuitRequested);
        }
    }
}
