namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines one callback for displaying the result of the StartProcess command.
  // Parameters:
  // isStartProcessSuccessful: <code>True</code> if start process was successful, <code>false</code> otherwise.
  public delegate void StartProcessCallback(bool isStartProcessSuccessful);
}
