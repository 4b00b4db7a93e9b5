/*
 * Runs both sides of the SRP login inside one process and checks the block cipher. Handshake
 * always derives the verifier from the password "secret" and the client side from the password it
 * is given. It then compares the two session proofs and derives a cipher key from each side's
 * digest of S. The round-trip theory pins how long the ciphertext is around the 16-byte block
 * size.
 */
using System.Linq;
using System.Text;
using MOMS.Comm;
using Org.BouncyCastle.Math;
using Xunit;
using SRP_Auth = MOMS.Comm.Crypto.SRP_Auth;

namespace TeltaLio.Tests
{
    public class CryptoTests
    {
        // Both sides of the SRP login as MainPresenter (client) and the order server compute it.
        private static bool Handshake(string password, out byte[] clientKey, out byte[] serverKey)
        {
            string salt;
            // The verifier and salt are fixed to "secret", so the client's x matches the server
            // only when the caller passes that same password.
            var v = new BigInteger(SRP_Auth.CalculatePasswordVerifier("trader", "secret", out salt));

            // New random 512-bit ephemerals on every call, so each loop pass in the fact exercises
            // different A, B and u values.
            var a = new BigInteger(512, Crypto.RandomSource);
            var A = SRP_Auth.Generator.ModPow(a, SRP_Auth.DefaultModulus);
            var b = new BigInteger(512, Crypto.RandomSource);
            var B = v.Multiply(SRP_Auth.Multiplier).Add(SRP_Auth.Generator.ModPow(b, SRP_Auth.DefaultModulus)).Mod(SRP_Auth.DefaultModulus);

            var u = SRP_Auth.CalculateU(SRP_Auth.MOMS_Digest, A, B);
            var x = SRP_Auth.CalculateX(SRP_Auth.MOMS_Digest, new BigInteger(salt).ToByteArray(),
                Encoding.UTF8.GetBytes("trader"), Encoding.UTF8.GetBytes(password));
            // The client reaches S from B, x, a and u, the server from A, v, u and b; both sides
            // produce the same K only when x matches the verifier.
            var clientK = SRP_Auth.CalculateDigest(SRP_Auth.MOMS_Digest, SRP_Auth.CalculateClient_S(B, x, a, u));
            var clientM = SRP_Auth.CalculateM(SRP_Auth.MOMS_Digest, "trader", salt, A, B, clientK);

            var serverK = SRP_Auth.CalculateDigest(SRP_Auth.MOMS_Digest, SRP_Auth.CalculateServer_S(A, v, u, b));
            var serverM = SRP_Auth.CalculateM(SRP_Auth.MOMS_Digest, "trader", salt, A, B, serverK);

            clientKey = Crypto.CreateCipherKey(clientK, Crypto.CipherKeyLength);
            serverKey = Crypto.CreateCipherKey(serverK, Crypto.CipherKeyLength);
            // The R check runs only after the proofs match, because a wrong password already gives
            // different keys.
            bool proofAccepted = clientM.Equals(serverM);
            if (proofAccepted)
            {
                Assert.Equal(SRP_Auth.CalculateR(SRP_Auth.MOMS_Digest, A, clientM, clientK),
                    SRP_Auth.CalculateR(SRP_Auth.MOMS_Digest, A, serverM, serverK));
            }
            return proofAccepted;
        }

        [Fact]
        public void SrpHandshakeAgreesOnlyForTheRightPassword()
        {
            // Ten passes with fresh random values, so agreement cannot hinge on one lucky draw.
            for (int i = 0; i < 10; i++)
            {
                byte[] clientKey, serverKey;
                Assert.True(Handshake("secret", out clientKey, out serverKey));
                Assert.Equal(clientKey, serverKey);
                Assert.Equal(24, clientKey.Length);
                Assert.False(Handshake("wrong", out clientKey, out serverKey));
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(15)]
        [InlineData(16)]
        [InlineData(17)]
        [InlineData(32)]
        public void EncryptDecryptRoundTripsAcrossBlockEdges(int length)
        {
            byte[] key = Enumerable.Range(1, 24).Select(i => (byte)i).ToArray();
            byte[] plain = Enumerable.Range(0, length).Select(i => (byte)('a' + i % 26)).ToArray();

            byte[] cipher = Crypto.Encrypt(Crypto.MOMS_Cipher, plain, key);

            // Always one block more than the whole blocks of plain text: 0 or 15 bytes give 16, 16
            // or 17 give 32, and 32 gives 48.
            Assert.Equal((length / 16 + 1) * 16, cipher.Length);
            Assert.Equal(plain, Crypto.Decrypt(Crypto.MOMS_Cipher, cipher, key));
        }
    }
}
