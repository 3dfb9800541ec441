namespace PRIRONOR.DaVinci.Base
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Own delegate types with the same shapes as Func; they are different types, so a Func cannot
    /// be passed where a DaVinciFunc is expected.
    /// </summary>
    public delegate TResult DaVinciFunc<TResult>();

    /// <summary>
    /// One argument; the result comes last among the type parameters, as with Func.
    /// </summary>
    public delegate TResult DaVinciFunc<T, TResult>(T arg);

    /// <summary>
    /// Two arguments, each taken in the order of its type parameter.
    /// </summary>
    public delegate TResult DaVinciFunc<T1, T2, TResult>(T1 arg1, T2 arg2);

    /// <summary>
    /// Three arguments in the order of their type parameters.
    /// </summary>
    public delegate TResult DaVinciFunc<T1, T2, T3, TResult>(T1 arg1, T2 arg2, T3 arg3);

    /// <summary>
    /// Four arguments, the most any of these delegates takes.
    /// </summary>
    public delegate TResult DaVinciFunc<T1, T2, T3, T4, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

    /// <summary>
    /// Factory delegate to create an object.
    /// </summary>
    /// <typeparam name="TCreated">The created type.</typeparam>
    /// <returns>The created object.</returns>
    public delegate TCreated Factory<TCreated>();

    /// <summary>
    /// Factory delegate to create an object.
    /// </summary>
    /// <typeparam name="TArgument1">The first argument.</typeparam>
    /// <typeparam name="TCreated">The created type.</typeparam>
    /// <param name="argument1">First argument used to create the object.</param>
    /// <returns>The created object.</returns>
    public delegate TCreated Factory<TArgument1, TCreated>(TArgument1 argument1);

    /// <summary>
    /// Factory delegate to create an object.
    /// </summary>
    /// <typeparam name="TArgument1">The first argument.</typeparam>
    /// <typeparam name="TArgument2">The second argument.</typeparam>
    /// <typeparam name="TCreated">The created type.</typeparam>
    /// <param name="argument1">First argument used to create the object.</param>
    /// <param name="argument2">Second argument used to create the object.</param>
    /// <returns>The created object.</returns>
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public delegate TCreated Factory<TArgument1, TArgument2, TCreated>(TArgument1 argument1, TArgument2 argument2);

    /// <summary>
    /// Factory delegate to create an object.
    /// </summary>
    /// <typeparam name="TArgument1">The first argument.</typeparam>
    /// <typeparam name="TArgument2">The second argument.</typeparam>
    /// <typeparam name="TArgument3">The third argument.</typeparam>
    /// <typeparam name="TCreated">The created type.</typeparam>
    /// <param name="argument1">First argument used to create the object.</param>
    /// <param name="argument2">Second argument used to create the object.</param>
    /// <param name="argument3">Third argument used to create the object.</param>
    /// <returns>The created object.</returns>
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public delegate TCreated Factory<TArgument1, TArgument2, TArgument3, TCreated>(TArgument1 argument1, TArgument2 argument2, TArgument3 argument3);

    /// <summary>
    /// Factory delegate to create an object.
    /// </summary>
    /// <typeparam name="TArgument1">The first argument.</typeparam>
    /// <typeparam name="TArgument2">The second argument.</typeparam>
    /// <typeparam name="TArgument3">The third argument.</typeparam>
    /// <typeparam name="TArgument4">The fourth argument.</typeparam>
    /// <typeparam name="TCreated">The created type.</typeparam>
    /// <param name="argument1">First argument used to create the object.</param>
    /// <param name="argument2">Second argument used to create the object.</param>
    /// <param name="argument3">Third argument used to create the object.</param>
    /// <param name="argument4">The 4th argument.</param>
    /// <returns>The created object.</returns>
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public delegate TCreated Factory<TArgument1, TArgument2, TArgument3, TArgument4, TCreated>(TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, TArgument4 argument4);
}
