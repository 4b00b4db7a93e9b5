/*
 * Provides the password-based key exchange arithmetic and the symmetric encryption helpers for
 * both sides of a login. SRP_Auth works over DefaultModulus with generator 2 and multiplier 1: a
 * verifier v = g^x mod N comes from a random salt, username and password; each side computes a
 * session value S from the exchanged A, B and scrambler u; and proof values M and R are hashes
 * over these. CreateCipherKey turns a session number into a fixed-length key for Encrypt and
 * Decrypt, which run AES with PKCS7 padding.
 */
using System;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using System.Globalization;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace MOMS.Comm
{
    public static class Crypto
    {
        public static readonly SecureRandom RandomSource = new SecureRandom();
        public static readonly CultureInfo UsCulture = new CultureInfo("en-US");
        /// <summary>
        /// Bit length of the random salt and client secret, not of the modulus or the cipher key.
        /// </summary>
        public const int KeyLength = 512;
        /// <summary>
        /// AES accepts keys of 16, 24 or 32 bytes, so a key of this length from CreateCipherKey can
        /// go straight to Encrypt.
        /// </summary>
        public const int CipherKeyLength = 24; //192 bits

        public class SRP_Auth
        {
            public static readonly BigInteger N_2048 = new BigInteger("AC6BDB41324A9A9BF166DE5E1389582FAF72B6651987EE07FC3192943DB56050A37329CBB4A099ED8193E0757767A13DD52312AB4B03310DCD7F48A9DA04FD50E8083969EDB767B0CF6095179A163AB3661A05FBD5FAAAE82918A9962F0B93B855F97993EC975EEAA80D740ADBF4FF747359D041D5C33EA71D281E446B14773BCA97B43A23FB801676BD207A436C6481F1D2B9078717461A5B9D32E688F87748544523B524B0D57D5EA77A2775D2ECFA032CFBDBF52FB3786160279004E57AE6AF874E7303CE53299CCC041C7BC308D82A5698F3A8D0C38271AE35F8E9DBFBB694B5C803D89F7AE435DE236D525F54759B65E372FCD68EF20FA7111F9E4AFF73", 16);
            public static readonly BigInteger N_1536 = new BigInteger("9DEF3CAFB939277AB1F12A8617A47BBBDBA51DF499AC4C80BEEEA9614B19CC4D5F4F5F556E27CBDE51C6A94BE4607A291558903BA0D0F84380B655BB9A22E8DCDF028A7CEC67F0D08134B1C8B97989149B609E0BE3BAB63D47548381DBC5B1FC764E3F4B53DD9DA1158BFD3E2B9C8CF56EDF019539349627DB2FD53D24B7C48665772E437D6C7F8CE442734AF7CCB7AE837C264AE3A9BEB87F8A2FE9B8B5292E5A021FFF5E91479E8CE7A28C2442C6F315180F93499A234DCF76E3FED135F9BB", 16);
            public static readonly BigInteger N_1280 = new BigInteger("D43C9BE7C8A094D7AA90480B5E18684A0AC6566E672DA6030D7E33EAA5D1FAC98456F5D535F8E76520FBB277B87D1E1E80F500CBB287125EB531B87492F6F0EE2A6FC5ED434DA5ECD6C550DD78881E7A9DC3CCF799860CA36A39BA0F7AC488E0421FC2DDF940BD8EEF2D9180F1E462940341019076A9090EA316280BB3115BB0DBD7FC6B76EE9F1CD20F8284B3779F", 16);
            public static readonly BigInteger N_1024 = new BigInteger("EEAF0AB9ADB38DD69C33F80AFA8FC5E86072618775FF3C0B9EA2314C9C256576D674DF7496EA81D3383B4813D692C6E0E0D5D8E250B98BE48E495C1D6089DAD15DC7D7B46154D6B6CE8EF4AD69B15D4982559B297BCF1885C529F566660E57EC68EDBC3C05726CC02FD4CBF4976EAA9AFD5138FE8376435B9FC61D2FC0EB06E3", 16);
            public static readonly BigInteger N_768 = new BigInteger("E56CB02162F0C14C2914200F5F859CC0F4959CD4495E3499DF5428E32300564F12F511044630F8E8ABDE7766D851F6988ED9C07BB41E3881327CC45D0E36F17E00185A0D948BC66DCC0227BDAC6E63", 16);
            public static readonly BigInteger N_640 = new BigInteger("9B4530E1E762B304C90937F2D287658BE32F381F16DDCD55BA0A20294B27F83C17AA71AED1E69734D66A5FEB0A4A2343B23FFDA4CD51971A20AA61B2F5DFB6D80B08F", 16);
            public static readonly BigInteger N_512 = new BigInteger("C728E9EAA6FC35965017B468C7438549E7885142B9CBE3F08B264C7D17AF485C7AE7584A4531044CD2F1E276939546FDDFBE52D2AA70777E178B0FA158C7F2C37", 16);
            public static readonly BigInteger N_384 = new BigInteger("EA019036183C80633AE6BF7688A7D7266DB098B38CD90A9E311C08775E0BC058E1528E28E71462DC7D971EA5223BAB7B", 16);
            public static readonly BigInteger N_264 = new BigInteger("F70E734F0BCFF7737134E995E555E426F9E06C43D", 16);

            /// <summary>
            /// Every SRP_Auth calculation below reduces modulo this one value, so both sides must
            /// agree on it.
            /// </summary>
            public static readonly BigInteger DefaultModulus = N_512;
            public static readonly BigInteger Generator = new BigInteger("2");
            public static readonly BigInteger Multiplier = new BigInteger("1");

            /// <summary>
            /// Each read creates a new SHA-1 digest, so separate reads share no hash state; a
            /// digest passed through several calls is reset by each DoFinal.
            /// </summary>
            public static IDigest MOMS_Digest
            {
                get
                {
                    IDigest digest = new Sha1Digest();
                    return digest;
                }
            }

            /// <summary>
            /// Creates the stored login secret from a fresh 512-bit salt, x from CalculateX and v =
            /// 2^x mod N, and returns v and the salt as decimal strings. The salt's
            /// two's-complement bytes feed x, while CalculateM hashes the decimal string.
            /// </summary>
            public static string CalculatePasswordVerifier(string username, string password, out string saltString)
            {
                BigInteger salt = new BigInteger(KeyLength, RandomSource);
                BigInteger x = CalculateX(MOMS_Digest, salt.ToByteArray(), Encoding.UTF8.GetBytes(username), Encoding.UTF8.GetBytes(password));
                BigInteger v = Generator.ModPow(x, DefaultModulus);

                saltString = salt.ToString();
                string verifier = v.ToString();
                return verifier;
            }

            /// <summary>
            /// Draws the client secret a from KeyLength random bits and returns A = 2^a mod N; the
            /// caller must keep a for CalculateClient_S.
            /// </summary>
            public static BigInteger GenerateClientA(int keyLength, out BigInteger random)
            {
                random = new BigInteger(KeyLength, RandomSource);
                BigInteger A = Generator.ModPow(random, DefaultModulus);

                return A;
            }

            /// <summary>
            /// Computes u = H(A bytes, then B bytes), read as a signed big-endian number; both
            /// sides must feed A before B to get the same u.
            /// </summary>
            public static BigInteger CalculateU(IDigest digest, BigInteger A, BigInteger B)
            {
                byte[] Ar = A.ToByteArray();
                byte[] Br = B.ToByteArray();

                digest.BlockUpdate(Ar, 0, Ar.Length);
                digest.BlockUpdate(Br, 0, Br.Length);

                byte[] buffer = new byte[digest.GetDigestSize()];
                digest.DoFinal(buffer, 0);

                BigInteger U = new BigInteger(buffer);
                return U;
            }

            /// <summary>
            /// Hashes in two rounds: inner = H(identity, ':', password), then H(salt bytes, inner).
            /// DoFinal resets the digest, so the second round starts clean, and the one buffer
            /// holds the inner hash before receiving the outer one.
            /// </summary>
            public static BigInteger CalculateX(IDigest digest, byte[] salt, byte[] identity, byte[] password)
            {
                byte[] buffer = new byte[digest.GetDigestSize()];

                digest.BlockUpdate(identity, 0, identity.Length);
                digest.Update((byte)':');
                digest.BlockUpdate(password, 0, password.Length);
                digest.DoFinal(buffer, 0);

                digest.BlockUpdate(salt, 0, salt.Length);
                digest.BlockUpdate(buffer, 0, buffer.Length);
                digest.DoFinal(buffer, 0);

                BigInteger result = new BigInteger(buffer);

                // A result at or above N is reduced modulo N - 1; anything smaller is returned
                // unchanged.
                return result.CompareTo(DefaultModulus) >= 0 ? result.Mod(DefaultModulus.Subtract(BigInteger.One)) : result;
            }

            /// <summary>   Calculates the client _s.  </summary>
            /// <param name="serverB">    The B. </param>
            /// <param name="clientX">    The x. </param>
            /// <param name="clientSecret">    a, the client's secret. </param>
            /// <param name="uScrambler">    The const u. </param>
            /// <returns>   The calculated client _s. </returns>
            public static BigInteger CalculateClient_S(BigInteger serverB, BigInteger clientX, BigInteger clientSecret, BigInteger uScrambler)
            {
                BigInteger gx = Generator.ModPow(clientX, DefaultModulus);

                // Computes e = (B + k*N - k*g^x) mod N; adding k*N leaves the residue unchanged
                // and keeps the sum from going negative when g^x exceeds B.
                BigInteger e = serverB.Add(DefaultModulus.Multiply(Multiplier)).Subtract(gx.Multiply(Multiplier)).Mod(DefaultModulus);
                // S = e^(a + u*x) mod N; when B = g^b + v this equals g^(b(a + u*x)), the value
                // CalculateServer_S reaches.
                BigInteger S = e.ModPow(clientX.Multiply(uScrambler).Add(clientSecret), DefaultModulus);

                return S;
            }

            /// <summary>   Calculates the server _s.  </summary>
            /// <param name="clientA">    A. </param>
            /// <param name="v">    The v. </param>
            /// <param name="uScrambler">    The const u. </param>
            /// <param name="serverSecret">    b, the server's secret. </param>
            /// <returns>   The calculated server _s. </returns>
            public static BigInteger CalculateServer_S(BigInteger clientA, BigInteger v, BigInteger uScrambler, BigInteger serverSecret)
            {
                // Computes S = ((v^u mod N) * A mod N)^b mod N, reducing after each step so the
                // intermediate numbers stay near the modulus size.
                BigInteger S = v.ModPow(uScrambler, DefaultModulus).Multiply(clientA).Mod(DefaultModulus).ModPow(serverSecret, DefaultModulus);
                return S;
            }

            /// <summary>
            /// Hashes the arguments in order into one digest and returns a signed big-endian
            /// BigInteger, so an output whose first byte is 0x80 or more is negative.
            /// </summary>
            public static BigInteger CalculateDigest(IDigest digest, params object[] objects)
            {
                if (objects == null)
                {
                    throw new ArgumentNullException("objects");
                }

                foreach (object o in objects)
                {
                    byte[] data;

                    // Strings are hashed as UTF-8, BigIntegers as their minimal two's-complement
                    // bytes, byte arrays as given, and anything else as ASCII of ToString; a null
                    // element reaches that last branch and throws NullReferenceException.
                    if (o is string)
                    {
                        data = Encoding.UTF8.GetBytes((string)o);
                    }
                    else if (o is BigInteger)
                    {
                        data = ((BigInteger)o).ToByteArray();
                    }
                    else if (o is byte[])
                    {
                        data = (byte[])o;
                    }
                    else
                    {
                        data = Encoding.ASCII.GetBytes(o.ToString());
                    }

                    digest.BlockUpdate(data, 0, data.Length);
                }

                byte[] buffer = new byte[digest.GetDigestSize()];
                digest.DoFinal(buffer, 0);

                BigInteger result = new BigInteger(buffer);
                return result;
            }

            public static BigInteger CalculateM(IDigest digest, string I, string salt, BigInteger A, BigInteger B, BigInteger K)
            {
                // Computes M = H(H(N) xor H(g), H(I), salt as UTF-8, A, B, K). The inner
                // CalculateDigest calls finish, and their DoFinal resets the shared digest, before
                // the outer call starts feeding data, so one digest serves them all.
                BigInteger M = CalculateDigest
                (
                    digest,
                    CalculateDigest(digest, DefaultModulus).Xor(CalculateDigest(digest, Generator)),
                    CalculateDigest(digest, I),
                    salt,
                    A,
                    B,
                    K
                );

                return M;
            }

            public static BigInteger CalculateR(IDigest digest, BigInteger A, BigInteger M, BigInteger K)
            {
                BigInteger result = CalculateDigest(digest, A, M, K);
                return result;
            }
        }

        public static IBlockCipher MOMS_Cipher
        {
            get
            {
                return new AesEngine();
            }
        }

        /// <summary>
        /// Wraps the engine with PKCS7 padding and no chaining mode or IV, so each 16-byte block is
        /// enciphered on its own. Full blocks from ProcessBytes are copied first and DoFinal
        /// appends the padded last block after them; 20 input bytes yield 32, and so do 16.
        /// </summary>
        public static byte[] Encrypt(IBlockCipher blockCipher, byte[] data, byte[] key)
        {
            var aes = new PaddedBufferedBlockCipher(blockCipher);
            aes.Init(true, new KeyParameter(key));

            byte[] result = new byte[aes.GetOutputSize(data.Length)];
            // ProcessBytes can return null when it produced no full block, so an empty array
            // stands in for that case.
            byte[] buffer = aes.ProcessBytes(data) ?? new byte[0];
            Array.Copy(buffer, 0, result, 0, buffer.Length);

            int length = aes.DoFinal(result, buffer.Length);

            if (length > 0)
            {
                Array.Resize(ref result, buffer.Length + length);
            }

            return result;
        }


        /// <summary>
        /// Reverses Encrypt with the same key. The buffer is sized to the padded length, and
        /// DoFinal returns how many plaintext bytes remain once padding is stripped, so the resize
        /// trims it: 32 bytes from a 20-byte message come back as 20. A wrong key or corrupt data
        /// usually fails the padding check, and the library throws.
        /// </summary>
        public static byte[] Decrypt(IBlockCipher blockCipher, byte[] data, byte[] key)
        {
            var aes = new PaddedBufferedBlockCipher(blockCipher);
            aes.Init(false, new KeyParameter(key));

            byte[] result = new byte[aes.GetOutputSize(data.Length)];
            byte[] buffer = aes.ProcessBytes(data) ?? new byte[0];
            Array.Copy(buffer, 0, result, 0, buffer.Length);

            int length = aes.DoFinal(result, buffer.Length);

            Array.Resize(ref result, buffer.Length + length);

            return result;
        }

        /// <summary>
        /// Fills a key of the given length by repeating K's two's-complement bytes from the start.
        /// A 64-byte K with length 24 gives its first 24 bytes; a 10-byte K gives its 10 bytes, the
        /// same 10 again, then its first 4.
        /// </summary>
        public static byte[] CreateCipherKey(BigInteger K, int length)
        {
            byte[] _K = K.ToByteArray();
            byte[] key = new byte[length];
            int dataLen = Math.Min(length, _K.Length);

            for (int i = 0; i < key.Length; )
            {
                Array.Copy(_K, 0, key, i, Math.Min(dataLen, key.Length - i));
                i += dataLen;
            }

            return key;
        }
    }
}
