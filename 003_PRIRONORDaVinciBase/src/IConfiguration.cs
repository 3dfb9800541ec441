namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Configuration inteface to set properties in the configuration file.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// This function has to be called manually after the start of the application,
        /// so that we are able to use the logging interface.
        /// </summary>
        void ReadConfiguration();

        #region Get Method
        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// The property value.
        /// </returns>
        string GetProperty(string propertyName, string defaultValue);

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <typeparam name="T">Type of the returned object.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// The property value.
        /// </returns>
        T GetProperty<T>(string propertyName, T defaultValue)
            where T : struct, System.IConvertible;

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <typeparam name="T">Type of the returned object.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// The property value.
        /// </returns>
        System.Nullable<T> GetProperty<T>(string propertyName, System.Nullable<T> defaultValue)
            where T : struct, System.IConvertible;

        /// <summary>
        /// Gets the enum property.
        /// </summary>
        /// <typeparam name="T">Type of the returned object.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// The property value.
        /// </returns>
        T GetEnumProperty<T>(string propertyName, T defaultValue)
            where T : struct, System.IConvertible;

        /// <summary>
        /// Gets the enum property.
        /// </summary>
        /// <typeparam name="T">Type of the returned object.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// The property value.
        /// </returns>
        System.Nullable<T> GetEnumProperty<T>(string propertyName, System.Nullable<T> defaultValue)
            where T : struct, System.IConvertible;
        #endregion

        #region Set Method
        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        void SetProperty(string propertyName, string value);

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T"> Type of value. </typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        void SetProperty<T>(string propertyName, T value)
            where T : struct, System.IConvertible;

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T"> Type of value. </typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        void SetProperty<T>(string propertyName, System.Nullable<T> value)
             where T : struct, System.IConvertible;

        /// <summary>
        /// Sets the enum property.
        /// </summary>
        /// <typeparam name="T">Type of value.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">Property value.</param>
        void SetEnumProperty<T>(string propertyName, T value)
            where T : struct, System.IConvertible;

        /// <summary>
        /// Sets the enum property.
        /// </summary>
        /// <typeparam name="T">Type of value.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The property value.</param>
        void SetEnumProperty<T>(string propertyName, System.Nullable<T> value)
            where T : struct, System.IConvertible;
        #endregion
    }
}
