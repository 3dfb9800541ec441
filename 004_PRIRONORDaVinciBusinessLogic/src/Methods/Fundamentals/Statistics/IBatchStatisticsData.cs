namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Interface used by GUI
    /// </summary>
    public interface IBatchStatisticsData : IStatisticsData
    {
        /// <summary>
        /// Task 1 statistics properties
        /// </summary>
        decimal? Task1Average { get; }

        /// <summary>
        /// Task2 statistics properties
        /// </summary>
        decimal? Task2Average { get; }

        /// <summary>
        /// Task3 statistics properties
        /// </summary>
        decimal? Task3Average { get; }

        /// <summary>
        /// Task 4 statistics properties
        /// </summary>
        decimal? Task4Average { get; }

        /// <summary>
        /// Task 5 statistics properties
        /// </summary>
        decimal? Task5Average { get; }

        /// <summary>
        /// Task 6 statistics properties
        /// </summary>
        decimal? Task6Average { get; }

        /// <summary>
        ///  Task 7 statistics properties
        /// </summary>
        decimal? Task7Average { get; }

        /// <summary>
        /// Task 8 statistics properties
        /// </summary>
        decimal? Task8Average { get; }

        /// <summary>
        /// Task 9 statistics properties
        /// </summary>
        decimal? Task9Average { get; }

        /// <summary>
        /// Task 10 statistics properties
        /// </summary>
        decimal? Task10Average { get; }

        /// <summary>
        /// Task 1 statistics properties
        /// </summary>
        decimal? Task1Range { get; }

        /// <summary>
        /// Task 2 statistics properties
        /// </summary>
        decimal? Task2Range { get; }

        /// <summary>
        /// Task 3 statistics properties
        /// </summary>
        decimal? Task3Range { get; }

        /// <summary>
        /// Task 4 statistics properties
        /// </summary>
        decimal? Task4Range { get; }

        /// <summary>
        /// Task 5 statistics properties
        /// </summary>
        decimal? Task5Range { get; }

        /// <summary>
        /// Task 6 statistics properties
        /// </summary>
        decimal? Task6Range { get; }

        /// <summary>
        /// Task 7 statistics properties
        /// </summary>
        decimal? Task7Range { get; }

        /// <summary>
        /// Task 8 statistics properties
        /// </summary>
        decimal? Task8Range { get; }

        /// <summary>
        /// Task 9 statistics properties
        /// </summary>
        decimal? Task9Range { get; }

        /// <summary>
        /// Task 10 statistics properties
        /// </summary>
        decimal? Task10Range { get; }
    }
}
