namespace PRIRONOR.VALBEMEX.TestCases {
    /// <summary>
    /// Defines valid from versions
    /// </summary>
    public enum ValidFrom {
        
        /// <summary>
        /// Test cases valid from SW1
        /// </summary>
        SW1,
        
        /// <summary>
        /// Test cases valid from SW2
        /// </summary>
        SW2,
        
        /// <summary>
        /// Test cases valid from SW3
        /// </summary>
        SW3,
        
        /// <summary>
        /// Test cases valid from SW3.2
        /// </summary>
        SW3_2,
        
        /// <summary>
        /// Test cases valid from SW3.2 2020/02 delta
        /// </summary>
        SW3_2_2020_02,
        
        /// <summary>
        /// Test cases valid from SW3.2 2021/01 delta
        /// </summary>
        SW3_2_2021_01,
        
        /// <summary>
        /// Test cases valid from SW5
        /// </summary>
        SW5,

        /// <summary>
        /// Test cases valid from SW5 2021/02 delta
        /// </summary>
        SW5_2021_02,
        
        /// <summary>
        /// Test cases valid from SW6
        /// </summary>
        SW6,
        
        /// <summary>
        /// Test cases valid from SW6 2023/01 delta
        /// </summary>
        SW6_2023_01,

        /// <summary>
        /// Test cases valid from SW6 2024/01 delta
        /// </summary>
        SW6_2024_01,
    }
}
