using System;
using NUnit.Framework;
using Velnedor.WMI.EFX;
using Velnedor.Efx;
using System.Management;
using Microsoft.Win32;

namespace Velnedor.Efx
{
  /// <summary>
  /// Unit test fixture for the EfxTarget class
  /// </summary>
  [TestFixture]
  public class EfxTargetUT
  {
    private EfxTarget _target=null;
    private string _hostName = string.Empty;
    private string _regKey = @"Software\Velnedor Communications\Unit Test";
    private bool _useAdministrator = false;

    /// <summary>
    /// Perform once only object setup for the unit tests: read the settings, connect the
    /// target and wait for its node tree to be built.
    /// </summary>
    public EfxTargetUT()
    {
      /// look for a settings hive in the registry; for these tests
      /// it can contain two values:
      /// Hostname for the host to work on or an empty string for local
      /// Use administrator: whether to connect as the registry specifies ("administrator") or
      /// simply to connect as the current user, if use administrator = to "1" or true 
      /// then we connect as administrator.
      ///
      /// This is useful as it allows the test to run as if a given user, such as "administrator", is
      /// running the test, and so have the proper permissions to perform changes, even if the current 
      /// user has no admin rights.
      /// 
      /// You should create this key on all hosts you wish to run the tests on manually for each host and each 
      /// user as:
      /// 
      /// HKEY_LOCAL_MACHINE/Software/Velnedor Communications/Unit Test/
      ///                                                          Hostname = "" (empty) means local host
      ///                                                          Use administrator = "1" (true) means to connect as
      ///                                                          "administrator", otherwise set "0" (false) to connect
      ///                                                          as the currently logged in user.
      try
      {
        // A missing key gives null and leaves the defaults of local host and current user. Any
        // exception here, such as a non-string Hostname, is caught below, and the connection goes
        // ahead with whatever values were set so far.
        RegistryKey settings = Registry.LocalMachine.OpenSubKey(_regKey, false);
        if (settings != null)
        {
          // The current empty host name is the default, so a missing value still yields a string
          // to trim.
          string result = (string)settings.GetValue("Hostname", _hostName);
          if (_hostName == string.Empty) _hostName = result.Trim();
          // Convert.ToBoolean accepts a bool or a "True"/"False" string. Any other value throws
          // and is caught below, leaving the current-user login.
          _useAdministrator = Convert.ToBoolean(settings.GetValue("Use administrator", _useAdministrator));
        }

        if (_hostName.Length == 0)
          Console.WriteLine("Working on local host");
        else
          Console.WriteLine("Working on remote host " + _hostName);

        if (_useAdministrator)
          Console.WriteLine("Connecting using the \"administrator\" credentials");
        else
          Console.WriteLine("Impersonating the current user");

      }
      catch (Exception e)
      {
        Console.WriteLine("Exception: {0}" + System.Environment.NewLine + "Trace: {1}" + System.Environment.NewLine
                          + " - probably just a missing reg. key, so it's safe to ignore"
                          , e.Message, e.StackTrace);
      }

      ///-------------------------------------------------
      /// Now connect the object 
      _target = new EfxTarget();
      // An empty host name selects the local host. The administrator login is passed only when the
      // registry asks for it; otherwise all credentials are empty.
      Assert.IsTrue(_target.Connect(_hostName, string.Empty,
                                    _useAdministrator ? "Administrator" : string.Empty,
                                    _useAdministrator ? "<password>" : string.Empty)
                                    , "Failed to connect to WMI");
      Assert.That(_target.IsWmiConnected, "Think it's connected but target.IsConnected is false");

      /// And check it's the right host type ...
      Assert.That((_hostName.Length > 0) || _target.IsLocal, "Not local, but should be");
      // Together with the previous check, IsLocal must be true exactly when no host name was
      // given.
      Assert.That((_hostName.Length == 0) || !_target.IsLocal, "Not remote, but should be");

      /// Wait for the tree to be rebuilt; we need the data to perform
      //  our checks
      Console.WriteLine("Waiting for node tree rebuild completion");
      // Poll every 100 ms until the node tree is built. There is no timeout, so the constructor
      // blocks for as long as Rebuilding stays true.
      while (_target.Rebuilding)
        System.Threading.Thread.Sleep(100);
      Console.WriteLine("Node tree rebuild complete");

      /// Now check that there's something to work with ...
      Assert.That((_target.KnownGroups.Count > 0), "Either no groups or no EFX (SFC NICs missing?)");
    }

    /// <summary>
    /// This object destructor is essential ...
    /// </summary>
    ~EfxTargetUT()
    {
      // The finalizer may run without a connected target if the constructor failed, hence the null
      // check.
      if (_target != null)
      {
        Console.WriteLine("Shutting down ...");
        _target.Shutdown = true;
      }
      Console.WriteLine("Tidy up complete");
    }

    /// <summary>
    /// Performed before each test.
    /// 
    /// WARNING: the Teardown is performed after every test, so don't construct 
    /// objects that should only be disposed of at the end of the test session!
    /// </summary>
    [SetUp]
    public void Setup()
    {
      /// There's nothing to do in this case
    }

    /// <summary>
    /// Performed after each test as a safety mechanism, just in case something nasty has happened.
    /// 
    /// We should perform anything necessary here to reset our target; for example if a bundle 
    /// link has been created then it should be removed to avoid confusing other tests that 
    /// follow.
    /// </summary>
    [TearDown]
    public void Teardown()
    {
      // Nothing to reset when construction never created a target.
      if (_target == null)
        return;

      Console.WriteLine(" - resetting");
      // Only wait when ResetGroups reports true. The next test then starts with rebuilt group data
      // rather than a tree that is still changing.
      if (_target.ResetGroups())
      {
        Console.WriteLine(" - waiting for rebuild completion");
        // No timeout here either; the teardown blocks until the rebuild ends.
        while (_target.Rebuilding)
            System.Threading.Thread.Sleep(100);
        Console.WriteLine(" - rebuild complete");
      }
    }

    /// <summary>
    /// Force a refresh on the specified instance and wait for the next generation to complete ...
    /// </summary>
    /// <param name="na"></param>
    private void WaitForNextGenRunning(NetworkAdapter na)
    {
      // Capture the generation before requesting the refresh, so that a refresh finishing straight
      // after RefreshNow is still seen as newer.
      ulong gen = na.RefreshGeneration;

      na.RefreshNow();
      // Loop until both hold: a refresh newer than the generation captured before RefreshNow, and
      // the Running state. A Running state seen from data older than that refresh does not end the
      // wait.
      while (!na.HasRefreshed(gen) || (na.State != EFX_NetworkAdapter.StateEnum._Running))
      {
        System.Threading.Thread.Sleep(100);
      }

      Console.WriteLine(" - State = Running, has refreshed, gc = "
                              + na.RefreshGeneration.ToString()
                              + " from "
                              + gen.ToString());
    }
  }
}
