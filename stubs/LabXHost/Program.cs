// Stand-in: LabX, the laboratory PC software (a host these machines lack), reduced to the calls a LabX session
// starts with. It connects to the terminal's LabX server, logs in (registers its public key and shows the LabX
// login screen on the terminal; with --login-wait it waits for the terminal user's log-on and decrypts the
// password the terminal sends), reads the terminal and balance information, reads a weight, runs an interval
// weighing as its task (every n-th load-cell sample, --sample-rate) and reads the task's result, then
// disconnects. It prints each answer as the terminal gives it, or the error the terminal refused the call with;
// it holds no answers of its own. With --call it makes the calls given instead of the reads and the task:
// <Service>.<Call> (Common, Data, Weighing, Gui) and the request's properties as Name=Value (enum names, numbers,
// texts, a GUID, lists separated by commas, Part.Name for a part of the request, Part=Type for a part of that
// contract type, List[n].Name for an element of a list given before), then prints the notifications that arrive
// within --task-seconds.
//
//   mono LabXHost.exe <host> <port> [--user <name>] [--login-wait <seconds>] [--task-seconds <seconds>] [--sample-rate <n>]
//       [--call <Service>.<Call> [<Name>=<Value> ...]] ...
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace LabXHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: LabXHost.exe <host> <port> [--user <name>] [--login-wait <seconds>] [--task-seconds <seconds>] [--sample-rate <n>] [--call <Service>.<Call> [<Name>=<Value> ...]] ...");
                return 2;
            }

            string user = Option(args, "--user", Environment.UserName);
            int loginWait = int.Parse(Option(args, "--login-wait", "0"), CultureInfo.InvariantCulture);
            int taskSeconds = int.Parse(Option(args, "--task-seconds", "3"), CultureInfo.InvariantCulture);
            int sampleRate = int.Parse(Option(args, "--sample-rate", "10"), CultureInfo.InvariantCulture);
            TimeSpan answerTimeout = TimeSpan.FromSeconds(10);

            using (var rsa = new RSACryptoServiceProvider(1024))
            using (var labX = new LabXClient(args[0], int.Parse(args[1], CultureInfo.InvariantCulture)))
            {
                Console.WriteLine("connect tcp://{0}:{1}", args[0], args[1]);
                labX.Connect(answerTimeout);
                Console.WriteLine("connected");

                RSAParameters key = rsa.ExportParameters(false);
                Call("RegisterClientPublicKey", () => labX.Common.RegisterClientPublicKey(new RegisterClientPublicKeyRequest { ClientType = "LabXWs", ClientPublicKeyModulus = key.Modulus, ClientPublicKeyExponent = key.Exponent }));
                Call("ShowLoginScreen", () => labX.Gui.ShowLoginScreen(new ShowLoginScreenRequest { WindowId = "LabXLogin", UserList = new[] { user }, IsPasswordNeeded = true }));
                if (loginWait > 0)
                {
                    Notification logOn = labX.Await("OnLoginScreen", TimeSpan.FromSeconds(loginWait), Print);
                    if (logOn == null)
                    {
                        Console.WriteLine("OnLoginScreen: none within {0} s", loginWait);
                    }
                    else
                    {
                        var login = (LoginScreenNotification)logOn.Argument;
                        string password = login.EncryptedPassword == null ? string.Empty : Encoding.UTF8.GetString(rsa.Decrypt(login.EncryptedPassword, false));
                        Console.WriteLine("OnLoginScreen: Button={0} Username={1}, password of {2} characters decrypted", login.Button, login.Username, password.Length);
                    }
                }

                if (Array.IndexOf(args, "--call") >= 0)
                {
                    for (int i = Array.IndexOf(args, "--call"); i >= 0; i = Array.IndexOf(args, "--call", i + 1))
                    {
                        string[] values = args.Skip(i + 2).TakeWhile(a => !a.StartsWith("--", StringComparison.Ordinal)).ToArray();
                        Call(args[i + 1], () => MakeCall(labX, args[i + 1], values));
                        labX.Await(string.Empty, TimeSpan.FromSeconds(taskSeconds), Print);
                    }

                    Console.WriteLine("disconnected");
                    return _refusals == 0 ? 0 : 1;
                }

                Call("GetInstrumentInfo", () => labX.Common.GetInstrumentInfo());
                Call("GetBalanceProperties", () => labX.Data.GetBalanceProperties());

                if (Call("GetWeightMeasurement", () => labX.Weighing.GetWeightMeasurement(new GetWeightMeasurementRequest { Immediate = true })))
                {
                    Print(labX.Await("OnGetWeightMeasurement", answerTimeout, Print), "OnGetWeightMeasurement");
                }

                if (Call("StartIntervalWeighing", () => labX.Weighing.StartIntervalWeighing(new StartIntervalWeighingRequest { SampleRate = sampleRate })))
                {
                    Print(labX.Await("OnStartIntervalWeighing", answerTimeout, Print), "OnStartIntervalWeighing");
                    labX.Await(string.Empty, TimeSpan.FromSeconds(taskSeconds), Print);
                    Call("CancelAll", () => labX.Common.CancelAll());
                    Print(labX.Await("OnCancelAll", answerTimeout, Print), "OnCancelAll");
                }
            }

            Console.WriteLine("disconnected");
            return _refusals == 0 ? 0 : 1;
        }

        private static int _refusals;

        /// <summary>Makes one call and prints the terminal's answer, or the error it refused the call with.</summary>
        private static bool Call(string name, Action call)
        {
            return Call(name, () => { call(); return null; });
        }

        private static bool Call(string name, Func<ICustomSerializable> call)
        {
            try
            {
                ICustomSerializable answer = call();
                Console.WriteLine("{0}: {1}", name, answer == null ? "ok" : Notification.Describe(answer));
                return true;
            }
            catch (RpcException e)
            {
                _refusals++;
                Console.WriteLine("{0}: refused {1} ({2})", name, e.Message, e.GetType().Name);
                return false;
            }
            catch (DispatchingException e)
            {
                _refusals++;
                Console.WriteLine("{0}: failed on the terminal ({1})", name, e.GetType().Name);
                return false;
            }
        }

        /// <summary>Calls &lt;Service&gt;.&lt;Call&gt; through the service's proxy with a request made of the values.</summary>
        private static ICustomSerializable MakeCall(LabXClient labX, string call, string[] values)
        {
            string[] names = call.Split('.');
            object proxy = typeof(LabXClient).GetProperty(names[0]).GetValue(labX, null);
            MethodInfo method = proxy.GetType().GetInterfaces().SelectMany(t => t.GetMethods())
                .Where(m => m.Name == names[1]).OrderBy(m => m.GetParameters().Length).First();
            object[] arguments = method.GetParameters().Select(p => Activator.CreateInstance(p.ParameterType)).ToArray();
            foreach (string value in values)
            {
                int equals = value.IndexOf('=');
                object target = arguments[0];
                string[] path = value.Substring(0, equals).Split('.');
                for (int part = 0; part < path.Length - 1; part++)
                {
                    // Items[0] is an element of a list given before, e.g. Items=LabXTextInputBox,LabXTextInputBox.
                    int bracket = path[part].IndexOf('[');
                    if (bracket >= 0)
                    {
                        var list = (Array)target.GetType().GetProperty(path[part].Substring(0, bracket)).GetValue(target, null);
                        target = list.GetValue(int.Parse(path[part].Substring(bracket + 1).TrimEnd(']'), CultureInfo.InvariantCulture));
                        continue;
                    }

                    PropertyInfo partProperty = target.GetType().GetProperty(path[part]);
                    object next = partProperty.GetValue(target, null) ?? Activator.CreateInstance(partProperty.PropertyType);
                    partProperty.SetValue(target, next, null);
                    target = next;
                }

                PropertyInfo property = target.GetType().GetProperty(path[path.Length - 1]);
                property.SetValue(target, Parse(property.PropertyType, value.Substring(equals + 1)), null);
            }

            try
            {
                return (ICustomSerializable)method.Invoke(proxy, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static object Parse(Type type, string text)
        {
            if (type.IsArray)
            {
                string[] items = text.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Parse(type.GetElementType(), items[i]), i);
                }

                return array;
            }

            if (type == typeof(RpcGuid))
            {
                return new RpcGuid { GuidBytes = Encoding.ASCII.GetBytes(Guid.Parse(text).ToString("N")) };
            }

            // A part of the request given by its contract type's name, e.g. Content=LabXPropertyEditor.
            Type part = type.Assembly.GetType(type.Namespace + "." + text);
            if (part != null && type.IsAssignableFrom(part))
            {
                return Activator.CreateInstance(part);
            }

            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static void Print(Notification notification)
        {
            Console.WriteLine(notification);
        }

        private static void Print(Notification notification, string awaited)
        {
            Console.WriteLine(notification == null ? awaited + ": none" : notification.ToString());
        }

        private static string Option(string[] args, string name, string fallback)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
        }
    }
}
