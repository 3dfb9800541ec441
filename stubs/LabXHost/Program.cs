// Stand-in: LabX, the laboratory PC software (a host these machines lack), reduced to the calls a LabX session
// starts with. It connects to the terminal's LabX server, logs in (registers its public key and shows the LabX
// login screen on the terminal; with --login-wait it waits for the terminal user's log-on and decrypts the
// password the terminal sends), reads the terminal and balance information, reads a weight, runs an interval
// weighing as its task (every n-th load-cell sample, --sample-rate) and reads the task's result, then
// disconnects. It prints each answer as the terminal gives it, or the error the terminal refused the call with;
// it holds no answers of its own.
//
//   mono LabXHost.exe <host> <port> [--user <name>] [--login-wait <seconds>] [--task-seconds <seconds>] [--sample-rate <n>]
using System;
using System.Globalization;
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
                Console.Error.WriteLine("usage: LabXHost.exe <host> <port> [--user <name>] [--login-wait <seconds>] [--task-seconds <seconds>] [--sample-rate <n>]");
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
