namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Interface used internally 
    /// </summary>
    public interface IInternalBatchStatisticsData : IBatchStatisticsData, IInternalStatisticsData
    {
        #region Task specific Methods

        /// <summary>
        /// Task 1 statistics properties
        /// </summary>
        new decimal? Task1Average { get; set; }

        /// <summary>
        /// Task 2 statistics properties
        /// </summary>
        new decimal? Task2Average { get; set; }

        /// <summary>
        /// Task 3 statistics properties
        /// </summary>
        new decimal? Task3Average { get; set; }

        /// <summary>
        /// Task 4 statistics properties
        /// </summary>
        new decimal? Task4Average { get; set; }

        /// <summary>
        /// Task 5 statistics properties
        /// </summary>
        new decimal? Task5Average { get; set; }

        /// <summary>
        /// Task 6 statistics properties
        /// </summary>
        new decimal? Task6Average { get; set; }

        /// <summary>
        /// Task 7 statistics properties
        /// </summary>
        new decimal? Task7Average { get; set; }

        /// <summary>
        /// Task 8 statistics properties
        /// </summary>
        new decimal? Task8Average { get; set; }

        /// <summary>
        /// Task 9 statistics properties
        /// </summary>
        new decimal? Task9Average { get; set; }

        /// <summary>
        /// Task 10 statistics properties
        /// </summary>
        new decimal? Task10Average { get; set; }


        /// <summary>
        /// Task 1 statistics properties
        /// </summary>
        new decimal? Task1Range { get; set; }

        /// <summary>
        /// Task 2 statistics properties
        /// </summary>
        new decimal? Task2Range { get; set; }

        /// <summary>
        /// Task 3 statistics properties
        /// </summary>
        new decimal? Task3Range { get; set; }

        /// <summary>
        /// Task 4 statistics properties
        /// </summary>
        new decimal? Task4Range { get; set; }

        /// <summary>
        /// Task 5 statistics properties
        /// </summary>
        new decimal? Task5Range { get; set; }

        /// <summary>
        /// Task 6 statistics properties
        /// </summary>
        new decimal? Task6Range { get; set; }

        /// <summary>
        /// Task 7 statistics properties
        /// </summary>
        new decimal? Task7Range { get; set; }

        /// <summary>
        /// Task 8 statistics properties
        /// </summary>
        new decimal? Task8Range { get; set; }

        /// <summary>
        /// Task 9 statistics properties
        /// </summary>
        new decimal? Task9Range { get; set; }

        /// <summary>
        /// Task 10 statistics properties
        /// </summary>
        new decimal? Task10Range { get; set; }

        #endregion
    }
}
