/*
 * Keeps a 128-way interlock whose selection is held in the module's NVRAM structure. Pushing any
 * of the 128 inputs clears every stored flag and output, then marks and drives only the pushed
 * index. INIT rebuilds all outputs from the stored flags. CLEAR drops all outputs but leaves the
 * flags, so a later INIT restores the previous selection. LogosSplusInitialize must run before any
 * event, because it creates the flag array, the signals and the push handlers.
 */
#region Using directives

using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

#endregion

namespace UserModule_NONVOLATILE_INTERLOCK_REV_1
{
    public class UserModuleClass_NONVOLATILE_INTERLOCK_REV_1 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        #region Digital Input[s]
        DigitalInput INIT;

        DigitalInput CLEAR;

        InOutArray<DigitalInput> INPUT;
        #endregion

        #region Digital Output[s]
        InOutArray<DigitalOutput> INTERLOCK;
        #endregion

        /// <summary>
        /// Signal numbering: INIT is input 0 and CLEAR is input 1. INPUT[n] is input 1+n, so
        /// INPUT[1] is 2 and INPUT[128] is 129.
        /// </summary>
        const uint INIT__DigitalInput__ = 0;
        const uint CLEAR__DigitalInput__ = 0 + 1;
        const uint INPUT__DigitalInput__ = 0 + 1 + 1;

        /// <summary>
        /// Outputs start at 0, so INTERLOCK[n] is output n-1.
        /// </summary>
        const uint INTERLOCK__DigitalOutput__ = 0;
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            /// <summary>
            /// Holds one flag per interlock position, indexed 1..128 to match the 1-based signal
            /// arrays. Slot 0 is never read or written.
            /// </summary>
            [SplusStructAttribute(0, false, true)]
            public ushort[] X;
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) { }
        }
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Converts the bool results of the platform event calls to 1 or 0.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
            public void Close() { base.Close(); }
            
            public int Reset() { return base.Reset() ? 1 : 0; }
            
            public int Set() { return base.Set() ? 1 : 0; }
            
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
            
        }
        
        public class __CMutex__ : CMutex
        {
            public __CMutex__() : base() {}
            public void Close() { base.Close(); }
            
            public void ReleaseMutex() { base.ReleaseMutex(); }
            
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
            
        }
        
        object INIT_OnPush_0 ( Object __EventInfo__ )
        
            { 
            try
            {
                SignalEventArgs __SPlusTempEventInfo__ = (SignalEventArgs)__EventInfo__;
                SplusExecutionContext __context__ = SplusThreadStartCode(__SPlusTempEventInfo__);
                __context__.SourceCodeLine = 166;
                // This 1-based loop covers every position in both X and INTERLOCK.
                for ( ushort i = 1; i <= 128; i++ ) 
                    { 
                    __context__.SourceCodeLine = 168;
                    // Only a flag of exactly 1 turns the output on. Any other value clears it, so
                    // outputs that were high but have no stored flag are also dropped.
                    if (Functions.TestForTrue  ( (Functions.BoolToInt (_SplusNVRAM.X[ i ] == 1))  ) ) 
                        { 
                        __context__.SourceCodeLine = 170;
                        INTERLOCK[ i ] . Value = 1 ; 
                        } 
                    
                    else 
                        { 
                        __context__.SourceCodeLine = 174;
                        INTERLOCK[ i ] . Value = 0 ; 
                        } 
                    
                    __context__.SourceCodeLine = 166;
                    } 
                
                
                }
                
                catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __EventInfo__ ); }
            return this;
            
        }
        
    object CLEAR_OnPush_1 ( Object __EventInfo__ )
    
        { 
        try
        {
            SignalEventArgs __SPlusTempEventInfo__ = (SignalEventArgs)__EventInfo__;
            SplusExecutionContext __context__ = SplusThreadStartCode(__SPlusTempEventInfo__);
            __context__.SourceCodeLine = 181;
            // Only the outputs are zeroed. X keeps the last selection, so a later INIT push turns
            // it back on.
            Functions.SetArray ( INTERLOCK , 0 ) ; 
            
            
        }
        
        catch (Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __EventInfo__ ); }
        return this;
        
    }
    
object INPUT_OnPush_2 ( Object __EventInfo__ )

    { 
    try
    {
        SignalEventArgs __SPlusTempEventInfo__ = (SignalEventArgs)__EventInfo__;
        SplusExecutionContext __context__ = SplusThreadStartCode(__SPlusTempEventInfo__);
        __context__.SourceCodeLine = 186;
        // Wiping both arrays before setting the pushed index keeps at most one flag and one output
        // high. For example, after INPUT[3] then INPUT[5], only X[5] and INTERLOCK[5] are 1.
        Functions.SetArray ( ref _SplusNVRAM.X , 0 ) ; 
        __context__.SourceCodeLine = 187;
        Functions.SetArray ( INTERLOCK , 0 ) ; 
        __context__.SourceCodeLine = 188;
        // The pushed element's index within INPUT picks the matching slot in X and in INTERLOCK.
        _SplusNVRAM.X [ Functions.GetLastModifiedArrayIndex( __SPlusTempEventInfo__) ]  = 1 ; 
        __context__.SourceCodeLine = 189;
        INTERLOCK [ Functions.GetLastModifiedArrayIndex( __SPlusTempEventInfo__) ]  . Value = 1 ; 
        
        
    }
    
    catch (Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __EventInfo__ ); }
    return this;
    
}

public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM( this );
    
    // Size 129 makes indices 1..128 valid, with slot 0 left unused.
    _SplusNVRAM.X  = new ushort[ 129 ];
    
    INIT = new Crestron.Logos.SplusObjects.DigitalInput( INIT__DigitalInput__, this );
    m_DigitalInputList.Add( INIT__DigitalInput__, INIT );
    
    CLEAR = new Crestron.Logos.SplusObjects.DigitalInput( CLEAR__DigitalInput__, this );
    m_DigitalInputList.Add( CLEAR__DigitalInput__, CLEAR );
    
    INPUT = new Crestron.Logos.SplusObjects.InOutArray<DigitalInput>( 128, this );
    for( uint i = 0; i < 128; i++ )
    {
        // Each element gets its own signal number, offset by i from the base, and is also tagged
        // with the base index of the array.
        INPUT[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( INPUT__DigitalInput__ + i, INPUT__DigitalInput__, this );
        m_DigitalInputList.Add( INPUT__DigitalInput__ + i, INPUT[i+1] );
    }
    
    INTERLOCK = new Crestron.Logos.SplusObjects.InOutArray<DigitalOutput>( 128, this );
    for( uint i = 0; i < 128; i++ )
    {
        // Element i+1 gets output number i, so INTERLOCK[1] is output 0.
        INTERLOCK[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( INTERLOCK__DigitalOutput__ + i, this );
        m_DigitalOutputList.Add( INTERLOCK__DigitalOutput__ + i, INTERLOCK[i+1] );
    }
    
    
    INIT.OnDigitalPush.Add( new InputChangeHandlerWrapper( INIT_OnPush_0, false ) );
    CLEAR.OnDigitalPush.Add( new InputChangeHandlerWrapper( CLEAR_OnPush_1, false ) );
    // All 128 inputs share a single handler, which tells them apart through the event's last
    // modified index.
    for( uint i = 0; i < 128; i++ )
        INPUT[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( INPUT_OnPush_2, false ) );
    
    
    // Builds the attribute list for the NVRAM structure, whose only field is X, before it is
    // handed to the base class.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    // Assigning the structure to NVRAM registers it with the base object, which is what lets the
    // flags serve as the module's stored state.
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    
}

public UserModuleClass_NONVOLATILE_INTERLOCK_REV_1 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}

/// <summary>
/// Returns 1 for a null reference and 0 otherwise.
/// </summary>
public int IsNull( object obj ) { return ( obj == null ) ? 1 : 0; }

}
}
