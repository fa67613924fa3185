using GalneTor.PESmisAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace GalneTor.Tests {
    [Collection("booking service")]
    public class APIHandlerTests {
        readonly BookingServiceFixture service;

        public APIHandlerTests(BookingServiceFixture service) {
            this.service = service;
            SIMSData.debugMode = false;
            Proxy.setProxy(new Proxy() { proxyType = Proxy.ProxyType.none });
            APIHandler.APIsysname = "testschool";
            APIHandler.APIkey = "key123";
        }

        [Fact]
        public void logInChecksSystemNameAndKey() {
            Assert.True(APIHandler.setClientVersion("1.0.0"));
            Assert.True(APIHandler.correctAPIKey);
            APIHandler.APIkey = "wrong";
            Assert.False(APIHandler.setClientVersion("1.0.0"));
            Assert.False(APIHandler.correctAPIKey);
            Assert.Contains("Incorrect System Name or API Key", File.ReadAllText(Main.logPath));
        }
    }
}
