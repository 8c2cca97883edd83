/*
 * Checks the crypto service, the stored login and the task extensions; each test gets a new
 * instance and, through ServerTests, its own copy of the server file.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LormeBex.Extensions;
using LormeBex.Models;
using LormeBex.Properties;
using LormeBex.Services.Crypto;
using Xunit;

namespace LormeBex.Tests
{
    public class HelperTests : ServerTests
    {
        /// <summary>
        /// Resolved from a new container per test instance, built the way the program builds it.
        /// </summary>
        private readonly ICrypto _crypto = NewContainer().Resolve<ICrypto>();

        [Fact]
        public void Crypto_DecryptsWhatItEncrypted_AndGivesEmptyForOtherText()
        {
            var encrypted = _crypto.EncryptString(_crypto.ToSecureString("secret"));

            Assert.Equal("secret", _crypto.ToInsecureString(_crypto.DecryptString(encrypted)));
            // Decrypting text that was never encrypted must give an empty string rather than
            // throw.
            Assert.Equal(string.Empty, _crypto.ToInsecureString(_crypto.DecryptString("not encrypted")));
        }

        [Fact]
        public void VxInfoModel_ReadsBackTheStoredLogin_WithThePasswordStoredEncrypted()
        {
            new VxInfoModel { VxHost = "vx.local", VxPort = 8443, VxUsername = "admin", VxPassword = "admin-pass" }.ToSettings(_crypto);

            var vxInfo = VxInfoModel.FromSettings(_crypto);

            Assert.Equal(new object[] { "vx.local", (ushort)8443, "admin", "admin-pass" },
                new object[] { vxInfo.VxHost, vxInfo.VxPort, vxInfo.VxUsername, vxInfo.VxPassword });
            // The settings must hold something other than the plain password.
            Assert.NotEqual("admin-pass", Settings.Default.VxPassword);
        }

        [Fact]
        public async Task TaskExtensions_RunAsyncTestGivesFalseForAFaultOrCancellation_AndRunSyncReturnsTheResult()
        {
            Assert.True(await Task.CompletedTask.RunAsyncTest());
            Assert.False(await Task.FromException(new InvalidOperationException()).RunAsyncTest());

            Assert.True(await Task.FromResult(1).RunAsyncTest(CancellationToken.None));
            // A task that never completes, paired with an already cancelled token, must give false
            // instead of waiting forever.
            Assert.False(await new TaskCompletionSource<int>().Task.RunAsyncTest(new CancellationToken(true)));

            Assert.Equal(5, Task.FromResult(5).RunSync());
        }
    }
}
