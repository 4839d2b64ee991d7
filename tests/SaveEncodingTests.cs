/*
 * Checks that save text, AES-encrypted and then compressed, comes back unchanged when decompressed
 * and then decrypted, including non-ASCII characters.
 */
using Assets.Scripts.Network;
using Assets.Scripts.Tools.WorkWithFiles;
using Xunit;

namespace Tests
{
    public class SaveEncodingTests
    {
        [Fact]
        public void SaveTextSurvivesEncryptionAndCompressionAsSaveLoadManagerUsesThem()
        {
            const string json = "{\"player\":{\"health\":87.5,\"name\":\"Ünïcode\"}}";

            var saved = StringCompression.Compress(AES.Encrypt(json, "SAVE_ENCRYPTION_KEY_PLACEHOLDER"));

            Assert.NotEqual(json, saved);
            Assert.Equal(json, AES.Decrypt(StringCompression.Decompress(saved), "SAVE_ENCRYPTION_KEY_PLACEHOLDER"));
            // Two encryptions of the same text differ, so a save can only be checked by the full
            // round trip.
            Assert.NotEqual(AES.Encrypt(json, "key"), AES.Encrypt(json, "key"));
        }
    }
}
