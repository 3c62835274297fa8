/*
 * Checks that SportsBookAPI's number helpers accept the forms a JSON parser hands back, such as a
 * long, a numeric string or a double, and that they return false on null.
 */
using System.Collections.Generic;
using System.IO;
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using Promises;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The sportsbook's request layer (SportsBookAPI): its odds helpers.</summary>
    public class SportsBookTests : EngineTest
    {
        [Fact]
        public void OddsHelpersReadJsonNumbers()
        {
            int n;
            Assert.True(SportsBookAPI.TryParseNumber(7L, out n)); Assert.Equal(7, n);
            Assert.True(SportsBookAPI.TryParseNumber("12", out n)); Assert.Equal(12, n);
            // A null value is rejected through the false return rather than by an exception.
            Assert.False(SportsBookAPI.TryParseNumber(null, out n));
            Assert.Equal(2.5, SportsBookAPI.ObjectToDouble(2.5));
        }
    }
}
