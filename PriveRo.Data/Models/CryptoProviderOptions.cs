namespace PriveRo.Data.Models
{
    public enum CryptoProviderOptions
    {
        /// <summary>
        /// Every member has an explicit number, so reordering the lines leaves the values
        /// unchanged.
        /// </summary>
        Unknown = 0,
        VipNet = 1,
        CryptoProGOST = 2,
        Lissi = 3,
        /// <summary>
        /// Устаревший тип провайдера "КриптоПро HSM". Используется только для перешифрования. 
        /// Для генерации ключей необходимо использовать InfotecsGOST2012HSM_Strong или CryptoProGOST2012HSM_Strong.
        /// </summary>
        CryptoProHSM = 4,
        /// <summary>
        /// Устаревший тип провайдера "Инфотекс HSM". Используется только для перешифрования.
        /// Для генерации ключей необходимо использовать InfotecsGOST2012HSM_Strong или CryptoProGOST2012HSM_Strong.
        /// </summary>
        InfotecsHSM = 5,
        JaCartaGOST = 6,
        /// <summary>
        /// This is separate from the legacy CryptoProHSM, which is value four.
        /// </summary>
        CryptoProHSM2 = 7,
        AktivRutoken = 8,
        InfotecsGOST2012_512 = 9,
        InfotecsGOST2012_1024 = 10,
        CryptoProGOST2012 = 11,
        CryptoProGOST2012_Strong = 12,
        InfotecsGOST2012HSM = 13,
        /// <summary>
        /// This member and CryptoProGOST2012HSM_Strong are the key-generation choices named in the
        /// legacy notes.
        /// </summary>
        InfotecsGOST2012HSM_Strong = 14,
        CryptoProGOST2012HSM = 15,
        CryptoProGOST2012HSM_Strong = 16,
        Rutoken2 = 17,
        JaCerta2 = 18,
        DSS = 19
    }
}
