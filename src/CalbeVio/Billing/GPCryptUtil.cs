/*
 * Checks an RSA PKCS#1 v1.5 signature over the SHA-1 hash of the data, using a 2048-bit public key
 * whose modulus and exponent are copied from fixed byte offsets in a raw key blob. VerifySignature
 * hashes the data, rebuilds the key through GetRsaParameters, then hands both to a deformatter.
 */
using System;
using System.Security.Cryptography;

namespace CalbeVio.Billing
{
    public static class GPCryptUtil
    {
        public static RSAParameters GetRsaParameters_2048_Bit_PKCS1_v1_5(byte[] publicKey)
        {
            RSAParameters result = new RSAParameters();

            // The modulus is bytes 33 to 288 (33 + 256 - 1); a blob shorter than 294 bytes makes a
            // copy loop throw IndexOutOfRangeException.
            int startindexmodulus = 33;
            int anzcharmodulus = 256;//2048 bit / 8

            // The exponent spans bytes 291 to 293, so bytes 289 and 290 are skipped.
            int startindexexp = 291;
            int anzcharexp = 3;

            //Modulus
            Byte[] modulus = new Byte[anzcharmodulus];
            for (int i = 0; i < anzcharmodulus; i++)
            {
                modulus[i] = publicKey[startindexmodulus + i];
            }

            //Exponent
            Byte[] exponent = new Byte[anzcharexp];
            for (int i = 0; i < anzcharexp; i++)
            {
                exponent[i] = publicKey[startindexexp + i];
            }

            result.Modulus = modulus;
            result.Exponent = exponent;

            return result;
        }

        public static bool VerifySignature_2048_Bit_PKCS1_v1_5(byte[] data, byte[] signature, byte[] publicKey)
        {
            SHA1 sha1 = SHA1.Create();
            var hash = sha1.ComputeHash(data);
            
            var rSAParameters = GetRsaParameters_2048_Bit_PKCS1_v1_5(publicKey);

            RSACryptoServiceProvider provider = new RSACryptoServiceProvider(2048);
            provider.ImportParameters(rSAParameters);

            RSAPKCS1SignatureDeformatter raDeformatter = new RSAPKCS1SignatureDeformatter(provider);
            raDeformatter.SetHashAlgorithm("SHA1");

            // The signature is compared against the hash computed above; a mismatch gives false.
            bool isPurchaseValid = raDeformatter.VerifySignature(hash, signature);
            return isPurchaseValid;
        }


    }
}
