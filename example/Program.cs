// The host's part, done on the processor by the SIMPL program: creates the module, initialises it,
// then pushes one input for each command-line word and prints the INTERLOCK outputs that are high.
using System;
using System.Linq;
using UserModule_NONVOLATILE_INTERLOCK_REV_1;

// The instance name also names the nonvolatile file, S-1.nvram in the working directory, so the
// last input carries over to the next run.
var module = new UserModuleClass_NONVOLATILE_INTERLOCK_REV_1("S-1", "1", default);
module.LogosSplusInitialize();
module.LogosSimplSharpInitialize();
foreach (string word in args)
{
    uint n;
    // Signals 0 and 1 are INIT and CLEAR, so interlock input n is signal n + 1; the word 5 pushes
    // signal 6.
    if (word == "INIT")
        module.m_DigitalInputList[0].Push();
    else if (word == "CLEAR")
        module.m_DigitalInputList[1].Push();
    else if (uint.TryParse(word, out n) && n >= 1 && n <= 128)
        module.m_DigitalInputList[n + 1].Push();
    else
    {
        Console.Error.WriteLine("usage: example [INIT | CLEAR | 1-128]...");
        // Words before the bad one have already been pushed and printed.
        return 1;
    }
    // Output keys start at 0 and print from 1, so key 8 prints as 9.
    var high = module.m_DigitalOutputList.Where(o => o.Value.Value == 1).Select(o => o.Key + 1);
    Console.WriteLine(word + ": " + (high.Any() ? string.Join(" ", high) : "none"));
}
return 0;
