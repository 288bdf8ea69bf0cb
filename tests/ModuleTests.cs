/*
 * Drives the interlock module through its digital inputs, as the processor would, and checks which
 * INTERLOCK outputs end high. Each test starts a module under its own instance name, so each gets
 * its own .nvram file. The restart test reuses one name, so the second instance loads what the
 * first saved.
 */
using System.Linq;
using UserModule_NONVOLATILE_INTERLOCK_REV_1;
using Xunit;

public class ModuleTests
{
    const uint INIT = 0, CLEAR = 1;

    // Created and initialised as the SIMPL program on the processor does.
    static UserModuleClass_NONVOLATILE_INTERLOCK_REV_1 Start(string instanceName)
    {
        var module = new UserModuleClass_NONVOLATILE_INTERLOCK_REV_1(instanceName, "1", default);
        module.LogosSplusInitialize();
        module.LogosSimplSharpInitialize();
        return module;
    }

    static void Push(UserModuleClass_NONVOLATILE_INTERLOCK_REV_1 module, uint signal) { module.m_DigitalInputList[signal].Push(); }

    /// <summary>
    /// Numbered input n is signal n + 1, because INIT and CLEAR take signals 0 and 1; Input(5) is
    /// signal 6.
    /// </summary>
    static uint Input(uint n) { return n + 1; }

    // The numbers of the INTERLOCK outputs that are high.
    static uint[] High(UserModuleClass_NONVOLATILE_INTERLOCK_REV_1 module)
    {
        // Output keys count from 0, so after Input(9) key 8 is reported as output 9.
        return module.m_DigitalOutputList.Where(o => o.Value.Value == 1).Select(o => o.Key + 1).ToArray();
    }

    [Fact]
    public void InputLeavesOnlyItsInterlockHigh()
    {
        var module = Start("T-input");
        Push(module, Input(5));
        Push(module, Input(9));
        Assert.Equal(new uint[] { 9 }, High(module));
    }

    [Fact]
    public void ClearDropsAllAndInitBringsBackTheLastInput()
    {
        var module = Start("T-clear-init");
        Push(module, Input(4));
        Push(module, CLEAR);
        Assert.Empty(High(module));
        Push(module, INIT);
        Assert.Equal(new uint[] { 4 }, High(module));
    }

    [Fact]
    public void InitWithNothingStoredLeavesAllLow()
    {
        var module = Start("T-init-empty");
        Push(module, INIT);
        Assert.Empty(High(module));
    }

    [Fact]
    public void InitAfterRestartBringsBackTheLastInput()
    {
        Push(Start("T-restart"), Input(7));
        var restarted = Start("T-restart");
        Push(restarted, INIT);
        Assert.Equal(new uint[] { 7 }, High(restarted));
    }

    [Fact]
    public void Helpers()
    {
        var cevent = new UserModuleClass_NONVOLATILE_INTERLOCK_REV_1.__CEvent__();
        cevent.Set();
        // The test expects the first Wait to take the set and the second to find nothing. This
        // matches the auto-reset event in the stub.
        Assert.Equal(1, cevent.Wait(0));
        Assert.Equal(0, cevent.Wait(0));
        Assert.Equal(1, new UserModuleClass_NONVOLATILE_INTERLOCK_REV_1.__CMutex__().WaitForMutex());
        var module = Start("T-helpers");
        Assert.Equal(1, module.IsNull(null));
        Assert.Equal(0, module.IsNull(module));
    }
}
