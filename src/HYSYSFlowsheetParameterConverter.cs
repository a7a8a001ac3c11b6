using System.Collections.Generic;
using System.Linq;

using Aspentech.HYSYS;

using Common;
using P2Objects;
using P2DataMapResult;

using HySysDataTrans = HYSYSObjects;

namespace HYSYSHelper
{
    /// <summary>
    /// _Flowsheet and GetProcessStream are used here without being declared, so they come from
    /// HYSYSObjectConverterBase. Every HYSYS operation is fetched from _Flowsheet.Operations first
    /// by collection name and then by the unit's UID, so the UID held in the parsed tree has to be
    /// the same text HYSYS uses as the operation's key in that collection.
    /// </summary>
    class HYSYSFlowsheetParameterConverter : HYSYSObjectConverterBase
    {
        /// <summary>
        /// Four-letter code of the driven unit, from MIXE to STCA, set only by the DEFINE
        /// constructor's switch. GetExportvariable matches it by prefix to choose the getter for
        /// the driven property, bUseSet compares it with the first reference's type, and the COL
        /// and PIPE prefix checks in bUseSet and AddPropertyDefineInSpreadsheet choose the
        /// column-top and pipe-segment extras. It stays empty when the unit is not found or when
        /// the Specification constructor is used.
        /// </summary>
        private string _MainType = string.Empty;

        /// <summary>
        /// The define being converted. It supplies the driven property (MainProperty), the first
        /// and second reference IDs, types and properties, the operator word, the tray number read
        /// by the column getters, the component ranges for stream rates and a column spec path;
        /// AddPropertyDefineInSpreadsheet and HandlePropRefToSameObjWithSet set its bConverted to
        /// true once they finish.
        /// </summary>
        private DEFINE _Def = null;
        private Specification _Spec = null;
        /// <summary>
        /// Parsed flowsheet data. Every UID search in this class walks one of the lists under its
        /// _PFDObject and takes the first entry whose UID matches, so a UID that occurs twice in a
        /// list only ever yields its first entry.
        /// </summary>
        private HYSYSTree _HyTree = null;

        /// <summary>
        /// UID of the driven unit. Besides naming the unit in _HyTree it is the key into the HYSYS
        /// operation collections, and it is the UID handed to GetExportvariable, so export-side
        /// keys and _ImpKey for the driven property are built from it.
        /// </summary>
        private string _MainUID = null;
        /// <summary>
        /// Data of the driven unit, found by InitializeData; while it is null the DEFINE
        /// constructor returns before any conversion. Several methods cast it with as to a specific
        /// kind (mixer, splitter, column, pipe, heat exchanger, component splitter); a cast to a
        /// kind the unit is not yields null rather than throwing.
        /// </summary>
        private HySysDataTrans.HYSYSUnitOperationBase _Data = null;
        /// <summary>
        /// Raised by a getter when a property has no single variable to return: an approach
        /// temperature (HOCI, HOCO, HICO), a column pressure difference (DPCO) on the import side,
        /// PROD, or a stream rate over a component range. GetImportCells reads it to build several
        /// cells instead of one, GetExportCell reads it to pick a fallback, and
        /// AddPropertyDefineInSpreadsheet lowers it after each of its three lookups so a flag from
        /// one lookup never steers the next.
        /// </summary>
        private bool _AddSpecialVar = false;
        /// <summary>
        /// True when the last lookup found the variable already in impVarColl.
        /// </summary>
        private bool _ImpVarExist = false;
        /// <summary>
        /// True while a reference is being looked up: GetImportVariable and GetImportCells raise
        /// it, GetExportvariable lowers it. Getters read it to decide whether to reuse and fill
        /// impVarColl, and the zero-pressure-drop erasing in the getters is done only while it is
        /// false, that is on lookups of the driven property.
        /// </summary>
        private bool _Import = false;
        /// <summary>
        /// The single GlobalDefines spreadsheet shared by all converter instances.
        /// InitializeSpreadsheet creates or recreates it; GetSpreadsheetCellName,
        /// AddPropertyDefineInSpreadsheet and the column and pipe helpers write into it, so
        /// InitializeSpreadsheet, run inside GetImportCells, must have happened before any cell
        /// name is taken.
        /// </summary>
        private static SpreadsheetOp _GlobalDefine = null;
        /// <summary>
        /// Cache key of the variable resolved last, built as UID or stream name plus a suffix such
        /// as "_PRES". An approach-temperature target sets it to its imported stream's key, under
        /// which impCellCol keeps that stream's cell.
        /// </summary>
        private string _ImpKey = string.Empty;
        /// <summary>
        /// Column letter of the last handed-out cell, A to E; GetSpreadsheetCellName moves it on
        /// and both reset methods set it back to A.
        /// </summary>
        static string _ColumnName = "A";
        /// <summary>
        /// Row of the last handed-out cell, in the range 0..20 up to column E, where it goes on
        /// past 20. Zero means no cell has been used yet, so the first name is A1.
        /// </summary>
        static int _RowNumber = 0;
        /// <summary>
        /// Static map from a cache key such as "S5_TEMP" or "T1_PTOP" to the spreadsheet cell that
        /// imports that variable. Only the approach-temperature paths and the column top and bottom
        /// pressure paths use it, so a stream temperature shared by several defines is imported
        /// into one cell and every formula refers to that cell.
        /// </summary>
        private static Dictionary<string, string> impCellCol = new Dictionary<string, string>();
        /// <summary>
        /// Static map from a cache key to the HYSYS variable found for it. Getters add to it after
        /// checking Contains, because Dictionary.Add throws on a duplicate key; most add only on
        /// import lookups, while the column REFL, RRAT and TEMP cases add on both sides. The
        /// approach-temperature paths and GetImpColumnPTopVar assign through the indexer instead,
        /// which overwrites an existing entry.
        /// </summary>
        private static Dictionary<string, RealVariable> impVarColl = new Dictionary<string, RealVariable>();

        /// <summary>
        /// Builds a converter around the case only; _HyTree, _Def and _MainUID stay unset, so the
        /// instance methods that read them need one of the other constructors.
        /// </summary>
        public HYSYSFlowsheetParameterConverter(SimulationCase simulationCase) : base(simulationCase)
        {
        }

        /// <summary>
        /// Converts one define as a side effect of construction: the fields are stored,
        /// InitializeData finds the unit for mode, and the switch runs the matching Set method.
        /// mode runs from 0 to 18; heater (9), cooler (10) and two-sided exchanger (11) all use
        /// SetHXParam and differ only in the type code, which later decides whether GetHeaterVar,
        /// GetCoolerVar or GetTwoSideHeatExchangerVar reads the driven property.
        /// </summary>
        public HYSYSFlowsheetParameterConverter(SimulationCase simulationCase, HYSYSTree HYSYSTree, string UID, DEFINE def, int mode)
            : base(simulationCase)
        {
            // These three must be set before InitializeData, which searches _HyTree for _MainUID,
            // and before the Set methods, which read _Def and _Data.
            _HyTree = HYSYSTree;
            _Def = def;
            _MainUID = UID;
            InitializeData(mode);
            if (_Data == null) return;

            // Example: mode 4 stores "VALV", SetValveParam runs SetEquipParamGeneral, and the
            // driven property is then read through GetExportvariable's VALV branch, that is
            // GetValveVarGeneral.
            switch (mode)
            {
                case 0: // mixer
                    _MainType = "MIXE";
                    SetMixerParam();
                    break;
                case 1: // FracTower
                    _MainType = "COLU";
                    SetColumnParam();
                    break;
                case 2: // Flash
                    _MainType = "FLAS";
                    SetFlashParam();
                    break;
                case 3: // PUMP
                    _MainType = "PUMP";
                    SetPumpParam();
                    break;
                case 4: // VALVE
                    _MainType = "VALV";
                    SetValveParam();
                    break;
                case 5: //Splitter
                    _MainType = "SPLI";
                    SetSplitterParam();
                    break;
                case 6: //COMPRESSOR
                    _MainType = "COMP";
                    SetCompressorParam();
                    break;
                case 7: //EXPANDER
                    _MainType = "EXPA";
                    SetExpanderParam();
                    break;
                case 8: //PIPE
                    _MainType = "PIPE";
                    SetPipeParam();
                    break;
                case 9: // Heater
                    _MainType = "HEAT";
                    SetHXParam();
                    break;
                case 10: // Cooler
                    _MainType = "COOL";
                    SetHXParam();
                    break;
                case 11: // Hexchanger
                    _MainType = "EXCH";
                    SetHXParam();
                    break;
                case 12: // LNGExchanger
                    _MainType = "LNG";
                    SetLNGHXParam();
                    break;
                case 13: // EquiReactor
                    _MainType = "EQUR";
                    SetEquilReactorParam();
                    break;
                case 14: // ConversionReactor
                    _MainType = "CONR";
                    SetConvReactorParam();
                    break;
                case 15: // GibbsReactor
                    _MainType = "GIBB";
                    SetGibbsReactorParam();
                    break;
                case 16: // PFReactor
                    _MainType = "PLUG";
                    SetPFRReactorParam();
                    break;
                case 17: // KineticReactor
                    _MainType = "CSTR";
                    SetCSTRReactorParam();
                    break;
                case 18: // Component Splitter
                    _MainType = "STCA";
                    // SetCSTRReactorParam, like SetComponentSplitterParam, only calls
                    // SetEquipParamGeneral, which picks the getter from _MainType; with "STCA"
                    // stored here the driven property reaches GetComponentsplitterVarGeneral.
                    SetCSTRReactorParam();
                    break;
                // A mode outside 0..18 never gets here with data, because InitializeData finds
                // nothing for it and the constructor has already returned.
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the tree, the specification and the UID only. InitializeData is not called and
        /// _Def stays null, so this constructor converts nothing by itself.
        /// </summary>
        public HYSYSFlowsheetParameterConverter(SimulationCase simulationCase, HYSYSTree HYSYSTree, string UID, Specification spec, int mode)
            : base(simulationCase)
        {
            _HyTree = HYSYSTree;
            _Spec = spec;
            _MainUID = UID;
        }

        /// <summary>
        /// Drops the spreadsheet reference and restarts naming at A1 while keeping impCellCol and
        /// impVarColl; ResetStaticMembers also clears those. The next InitializeSpreadsheet then
        /// adds a new GlobalDefines spreadsheet.
        /// </summary>
        public static void ResetSpreadsheet()
        {
            _GlobalDefine = null;
            _ColumnName = "A";
            _RowNumber = 0;
        }

        /// <summary>
        /// Writes 1 and then 0 to the variable reached through this backdoor path of the shared
        /// spreadsheet, leaving it at 0. Nothing happens when no spreadsheet has been created since
        /// the last reset.
        /// </summary>
        public static void EnableSpreadsheet()
        {
            if (_GlobalDefine == null) return;
            RealVariable PMvariable = (_GlobalDefine as BackDoor).get_BackDoorVariable(":Ignored.300").Variable as RealVariable;
            PMvariable.Value = 1;
            PMvariable.Value = 0;
        }

        /// <summary>
        /// Full reset for a new run: the spreadsheet reference, the next-cell position and both
        /// static caches are cleared, so no cell name or variable from a former run can be reused
        /// by a later define.
        /// </summary>
        public static void ResetStaticMembers()
        {
            _GlobalDefine = null;
            _ColumnName = "A";
            _RowNumber = 0;
            impCellCol.Clear();
            impVarColl.Clear();
        }

        /// <summary>
        /// Find the unit operation data to be converted in the HYSYS tree
        /// </summary>
        private void InitializeData(int mode)
        {
            // Each mode searches one list of _HyTree._PFDObject for the first entry with _MainUID
            // and stores it in _Data. A mode outside 0..18, or a UID found in no entry, leaves
            // _Data null. Modes 9, 10 and 11 search the same heat exchanger list; which kind of
            // exchanger it is gets settled later by the type code and the exchanger's parsed type,
            // not here.
            switch (mode)
            {
                case 0:
                    foreach (HySysDataTrans.HYSYSMixer mix in _HyTree._PFDObject.HYSYSMixers)
                    {
                        if (mix.UID == _MainUID)
                        {
                            _Data = mix;
                            break;
                        }
                    }
                    break;
                case 1:
                    foreach (HySysDataTrans.HYSYSColumn tower in _HyTree._PFDObject.HYSYSColumns)
                    {
                        if (tower.UID == _MainUID)
                        {
                            _Data = tower;
                            break;
                        }
                    }
                    break;
                case 2:
                    foreach (HySysDataTrans.HYSYSSeparator flash in _HyTree._PFDObject.HysysSeparators)
                    {
                        if (flash.UID == _MainUID)
                        {
                            _Data = flash;
                            break;
                        }
                    }
                    break;
                case 3:
                    foreach (HySysDataTrans.HYSYSPump pump in _HyTree._PFDObject.HYSYSPumps)
                    {
                        if (pump.UID == _MainUID)
                        {
                            _Data = pump;
                            break;
                        }
                    }
                    break;
                case 4:
                    foreach (HySysDataTrans.HYSYSValve valve in _HyTree._PFDObject.HYSYSValves)
                    {
                        if (valve.UID == _MainUID)
                        {
                            _Data = valve;
                            break;
                        }
                    }
                    break;
                case 5:
                    foreach (HySysDataTrans.HYSYSSplitter split in _HyTree._PFDObject.HYSYSSplitters)
                    {
                        if (split.UID == _MainUID)
                        {
                            _Data = split;
                            break;
                        }
                    }
                    break;
                case 6:
                    foreach (HySysDataTrans.HYSYSCompressor comp in _HyTree._PFDObject.HYSYSCompressors)
                    {
                        if (comp.UID == _MainUID)
                        {
                            _Data = comp;
                            break;
                        }
                    }
                    break;
                case 7:
                    foreach (HySysDataTrans.HYSYSExpander exp in _HyTree._PFDObject.HYSYSExpanders)
                    {
                        if (exp.UID == _MainUID)
                        {
                            _Data = exp;
                            break;
                        }
                    }
                    break;
                case 8:
                    foreach (HySysDataTrans.HYSYSPipe pipe in _HyTree._PFDObject.HYSYSPipes)
                    {
                        if (pipe.UID == _MainUID)
                        {
                            _Data = pipe;
                            break;
                        }
                    }
                    break;
                case 9:
                    foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
                    {
                        if (hx.UID == _MainUID)
                        {
                            _Data = hx;
                            break;
                        }
                    }
                    break;
                case 10:
                    foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
                    {
                        if (hx.UID == _MainUID)
                        {
                            _Data = hx;
                            break;
                        }
                    }
                    break;
                case 11:
                    foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
                    {
                        if (hx.UID == _MainUID)
                        {
                            _Data = hx;
                            break;
                        }
                    }
                    break;
                // The LNG exchanger is searched in its own list, separate from the heat exchangers
                // of modes 9 to 11.
                case 12:
                    foreach (HySysDataTrans.HYSYSLNGHeatExchanger hx in _HyTree._PFDObject.HYSYSLNGHXs)
                    {
                        if (hx.UID == _MainUID)
                        {
                            _Data = hx;
                            break;
                        }
                    }
                    break;
                case 13: // EquiReactor
                    foreach (HySysDataTrans.HYSYSEquilibriumReactor react in _HyTree._PFDObject.HYSYSEquilibriumReactors)
                    {
                        if (react.UID == _MainUID)
                        {
                            _Data = react;
                            break;
                        }
                    }
                    break;
                case 14: // Convreactor
                    foreach (HySysDataTrans.HYSYSConversionReactor react in _HyTree._PFDObject.HYSYSConversionReactors)
                    {
                        if (react.UID == _MainUID)
                        {
                            _Data = react;
                            break;
                        }
                    }
                    break;
                case 15: // GibbsReactor
                    foreach (HySysDataTrans.HYSYSGibbsReactor react in _HyTree._PFDObject.HYSYSGibbsReactors)
                    {
                        if (react.UID == _MainUID)
                        {
                            _Data = react;
                            break;
                        }
                    }
                    break;
                case 16: // PFR
                    foreach (HySysDataTrans.HYSYSPlugFlowReactor pfr in _HyTree._PFDObject.HYSYSPFReactors)
                    {
                        if (pfr.UID == _MainUID)
                        {
                            _Data = pfr;
                            break;
                        }
                    }
                    break;
                case 17: // CSTReactor
                    foreach (HySysDataTrans.HYSYSCSTReactor cst in _HyTree._PFDObject.HYSYSCSTReactors)
                    {
                        if (cst.UID == _MainUID)
                        {
                            _Data = cst;
                            break;
                        }
                    }
                    break;
                case 18: // Component Splitter
                    // Mode 18 stores a component splitter; GetComponentsplitterVarGeneral later
                    // casts _Data back to this kind to find the overhead and bottoms stream names.
                    foreach (HySysDataTrans.HYSYSComponentSplitter comp in _HyTree._PFDObject.HYSYSComponentSplitters)
                    {
                        if (comp.UID == _MainUID)
                        {
                            _Data = comp;
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Makes sure the shared "GlobalDefines" spreadsheet exists, sized to 20 rows by 5 columns.
        /// This grid matches the A1..E20 range GetSpreadsheetCellName hands out first; it adds the
        /// rows past E20.
        /// </summary>
        private void InitializeSpreadsheet()
        {
            // First use since a reset: a spreadsheet operation named GlobalDefines is added and
            // given 20 rows and 5 columns.
            if (_GlobalDefine == null)
            {                
                _GlobalDefine = (SpreadsheetOp)_Flowsheet.Operations["SpreadSheetOpObject"].Add("GlobalDefines", "SpreadSheetOpObject");
                _GlobalDefine.NumberOfRows = 20;
                _GlobalDefine.NumberOfColumns = 5;
            }
            else
            {
                // With a reference already held, the flowsheet's spreadsheet names are checked;
                // when none is called GlobalDefines, a new one is added and sized. The column
                // letter and row are not reset here, so cells of the new sheet continue from where
                // naming stood.
                string[] speNames = (string[])_Flowsheet.Operations["SpreadSheetOpObject"].Names;
                if (!speNames.Contains("GlobalDefines"))
                {
                    _GlobalDefine = null;
                    _GlobalDefine = (SpreadsheetOp)_Flowsheet.Operations["SpreadSheetOpObject"].Add("GlobalDefines", "SpreadSheetOpObject");
                    _GlobalDefine.NumberOfRows = 20;
                    _GlobalDefine.NumberOfColumns = 5;
                }
            }
        }

        /// <summary>
        /// Maps an operator word to a symbol by prefix: MIN, DIF and SUB give "-"; PLUS, SUM and
        /// ADD give "+"; TIME and MULT give "*"; DIVI, RATI and OVER give "/". Matching is
        /// case-sensitive, so callers pass the word upper-cased; "RATIO" gives "/". Any other word
        /// gives an empty string, which the Set methods treat as no operator, a plain copy of the
        /// reference.
        /// </summary>
        private string getOperator(string operName)

        {
            if (operName.StartsWith("MIN") == true || operName.StartsWith("DIF") == true || operName.StartsWith("SUB") == true)
            {
                return "-";
            }

            else if (operName.StartsWith("PLUS") == true || operName.StartsWith("SUM") == true || operName.StartsWith("ADD") == true)
            {
                return "+";
            }

            else if (operName.StartsWith("TIME") == true || operName.StartsWith("MULT") == true)
            {
                return "*";
            }

            else if (operName.StartsWith("DIVI") == true || operName.StartsWith("RATI") == true || operName.StartsWith("OVER") == true)
            {
                return "/";
            }

            return string.Empty;
        }

        /// <summary>
        /// Finds the valve that AddValveToCorrectMixerOutPressure placed after a mixer. The parsed
        /// mixer must have OutletValveAdded set, otherwise null is returned without reading HYSYS.
        /// The valve is reached through the mixer's first product stream: among the operations
        /// attached to that stream, the first whose name differs from the mixer UID is taken from
        /// the valve collection.
        /// </summary>
        private Valve FindValveNextToMixer(string mixerUID)
        {
            HySysDataTrans.HYSYSMixer MixerData = null;

            foreach (HySysDataTrans.HYSYSMixer mixer in _HyTree._PFDObject.HYSYSMixers)
            {
                if (mixer.UID == mixerUID)
                {
                    MixerData = mixer;
                    break;
                }
            }

            if (MixerData == null || !(MixerData.OutletValveAdded)) return null;

            Valve valve = null;
            MixerOp mixer2 = _Flowsheet.Operations["MixerOpObject"][mixerUID] as MixerOp;
            // The mixer must have at least one product, since the name array is indexed at 0.
            string[] strArray = (string[])((ProcessStream)_Flowsheet.MaterialStreams[((string[])(mixer2.AttachedProducts.Names))[0]]).AttachedOpers.Names;
            foreach (string st in strArray)
            {
                if (st != mixerUID)
                {
                    // When the product stream carries no other operation, the loop ends and null
                    // is returned.
                    valve = (Valve)_Flowsheet.Operations["ValveOpObject"][st];
                    break;
                }
            }
            return valve;
        }

        /// <summary>
        /// Mirror of FindValveNextToMixer on the inlet side: with InletValveAdded set, the
        /// splitter's first feed stream is followed to its other attached operation, which is taken
        /// as the valve that AddValveToCorrectSplitterOutPressure inserted.
        /// </summary>
        private Valve FindValveBeforeSplitter(string splUID)
        {
            HySysDataTrans.HYSYSSplitter SplitterData = null;
            foreach (HySysDataTrans.HYSYSSplitter spl in _HyTree._PFDObject.HYSYSSplitters)
            {
                if (spl.UID == splUID)
                {
                    SplitterData = spl;
                    break;
                }
            }

            if (SplitterData == null || !(SplitterData.InletValveAdded)) return null;

            Valve valve = null;

            TeeOp tee = (TeeOp)_Flowsheet.Operations["TeeOpObject"][splUID];
            string[] strArray = (string[])((ProcessStream)(_Flowsheet.MaterialStreams[((string[])(tee.AttachedFeeds.Names))[0]])).AttachedOpers.Names;
            foreach (string st in strArray)
            {
                if (st != splUID)
                {
                    valve = (Valve)_Flowsheet.Operations["ValveOpObject"][st];
                    break;
                }
            }
            return valve;
        }

        /// <summary>
        /// The four wrappers below pick a quantity for GetFlashVarGeneral by number: 0 pressure
        /// drop, 1 pressure, 2 duty, 3 temperature.
        /// </summary>
        private RealVariable GetFlashDPVar(string UID)
        {
            return GetFlashVarGeneral(UID, 0);
        }

        private RealVariable GetFlashPressureVar(string UID)
        {
            return GetFlashVarGeneral(UID, 1);
        }

        private RealVariable GetFlashDutyVar(string UID)
        {
            return GetFlashVarGeneral(UID, 2);
        }

        private RealVariable GetFlashTempVar(string UID)
        {
            return GetFlashVarGeneral(UID, 3);
        }

        /// <summary>
        /// Reads a flash-style quantity from whichever unit carries the UID, searching separators,
        /// then heaters, then valves, and returning from the first match. Separators give the
        /// vessel pressure drop, the first product's pressure and temperature, and the heat flow;
        /// heaters give their drop, product pressure and temperature, and the energy stream's heat
        /// flow; valves have no duty case. A UID in none of the lists gives null.
        /// </summary>
        private RealVariable GetFlashVarGeneral(string UID, int varType)
        {
            RealVariable var = null;

            foreach (HySysDataTrans.HYSYSSeparator FlashData in _HyTree._PFDObject.HysysSeparators)
            {
                if (FlashData.UID == UID)
                {
                    Separator flash = null;
                    // Two- and three-phase separators live in different HYSYS collections; any
                    // other separator type, or a UID absent from the collection, gives null.
                    if (FlashData.SeparatorType == HySysDataTrans.HYSYSSeparatorType.TwoPhase)
                    {
                        flash = _Flowsheet.Operations["FlashTankObject"][UID] as Separator;
                    }
                    else if (FlashData.SeparatorType == HySysDataTrans.HYSYSSeparatorType.ThreePhase)
                    {
                        flash = _Flowsheet.Operations["Sep3OpObject"][UID] as Separator;
                    }
                    if (flash == null)
                        return null;
                    switch (varType)
                    {
                        case 0:
                        {
                            // The cache pattern repeated by every getter: on an import lookup an
                            // entry already in impVarColl under the key is reused and _ImpVarExist
                            // is raised; otherwise the live HYSYS variable is read and, on import
                            // only, stored under the key. Example: importing the pressure of flash
                            // F1 for two defines returns the variable stored under "F1_PRES" the
                            // second time.
                            if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                            {
                                var = impVarColl[UID + "_DP"];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                var = flash.VesselPressureDrop;
                                if (_Import == true)
                                {
                                    impVarColl.Add(UID + "_DP", var);
                                }
                            }

                            // On a lookup of the driven property a vessel pressure drop of exactly
                            // 0 is erased, clearing its value; a nonzero drop, or any import
                            // lookup, leaves the separator unchanged.
                            if (flash.VesselPressureDrop.Value == 0 && !_Import)
                                flash.VesselPressureDrop.Erase();
                            // _ImpKey records the key of this lookup whether or not the cache was
                            // used.
                            _ImpKey = UID + "_DP";
                            break;
                        }
                        case 1:
                        {
                            if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                            {
                                var = impVarColl[UID + "_PRES"];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                // Pressure and temperature come from the separator's first product
                                // stream, cast to ProcessStream.
                                var = ((ProcessStream)flash.AttachedProducts[0]).Pressure;
                                if (_Import == true)
                                {
                                    impVarColl.Add(UID + "_PRES", var);
                                }
                            }

                            // The same zero-drop erase as for the pressure drop itself, so driving
                            // either the drop or the outlet pressure clears a zero drop.
                            if (flash.VesselPressureDrop.Value == 0 && !_Import)
                                flash.VesselPressureDrop.Erase();
                            _ImpKey = UID + "_PRES";
                            break;
                        }
                        case 2:
                            {
                                if (_Import && impVarColl.Keys.Contains(UID + "_Q"))
                                {
                                    var = impVarColl[UID + "_Q"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = flash.HeatFlow;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(UID + "_Q", var);
                                    }
                                }

                                _ImpKey = UID + "_Q";
                                break;
                            }
                        case 3:
                            {
                                if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                                {
                                    var = impVarColl[UID + "_TEMP"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = ((ProcessStream)flash.AttachedProducts[0]).Temperature;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(UID + "_TEMP", var);
                                    }
                                }
                                _ImpKey = UID + "_TEMP";
                                break;
                            }
                    }
                    return var;
                }
            }

            // Only heater-type exchangers match here; a cooler or two-sided exchanger with this
            // UID falls through to the valve search and, when no valve has the UID, to null.
            foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
            {
                if (hx.ExchangerType == HySysDataTrans.HysysHeatExchangerType.Heater && hx.UID == UID)
                {
                    HeaterOp heater = _Flowsheet.Operations["HeaterOpObject"][UID] as HeaterOp;

                    switch (varType)
                    {
                        case 0:
                            {
                                if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                                {
                                    var = impVarColl[UID + "_DP"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = heater.PressureDrop;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(UID + "_DP", var);
                                    }
                                }
                                _ImpKey = UID + "_DP";
                                break;
                            }
                        case 1:
                            {
                                if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                                {
                                    var = impVarColl[UID + "_PRES"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = heater.ProductPressure;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(UID + "_PRES", var);
                                    }
                                    else
                                    {
                                        // Driven side only: a heater pressure drop of 0 is erased
                                        // when its product pressure is looked up; looking up the
                                        // drop itself erases nothing in this branch.
                                        if (heater.PressureDrop.Value == 0)
                                            heater.PressureDrop.Erase();
                                    }
                                }
                                _ImpKey = UID + "_PRES";
                                break;
                            }
                        case 2:
                            {
                                if (_Import && impVarColl.Keys.Contains(UID + "_Q"))
                                {
                                    var = impVarColl[UID + "_Q"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = heater.EnergyStream.HeatFlow;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(UID + "_Q", var);
                                    }
                                }

                                _ImpKey = UID + "_Q";
                                break;
                            }
                        case 3:
                            {
                                if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                                {
                                    var = impVarColl[UID + "_TEMP"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = heater.ProductTemperature;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(UID + "_TEMP", var);
                                    }
                                }
                                _ImpKey = UID + "_TEMP";
                                break;
                            }
                    }
                    return var;
                }             
            }

            // Valves are searched last; a valve gives its own pressure drop and its product
            // pressure and temperature.
            foreach (HySysDataTrans.HYSYSValve valve in _HyTree._PFDObject.HYSYSValves)
            {
                if(valve.UID == UID)
                {
                    Valve v = _Flowsheet.Operations["ValveOpObject"][UID] as Valve;
                    switch (varType)
                    {
                        case 0:
                        {
                            if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                            {
                                var = impVarColl[UID + "_DP"];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                var = v.PressureDrop;
                                if (_Import == true)
                                {
                                    impVarColl.Add(UID + "_DP", var);
                                }
                            }
                            _ImpKey = UID + "_DP";
                            break;
                        }
                        case 1:
                        {
                            if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                            {
                                var = impVarColl[UID + "_PRES"];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                var = v.ProductPressure;
                                if (_Import == true)
                                {
                                    impVarColl.Add(UID + "_PRES", var);
                                }
                                else
                                {
                                    if (v.PressureDrop.Value == 0)
                                        v.PressureDrop.Erase();
                                }
                            }
                            _ImpKey = UID + "_PRES";
                            break;
                        }
                        // There is no case 2 for a valve, so a duty lookup leaves var null.
                        case 3:
                        {
                            if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                            {
                                var = impVarColl[UID + "_TEMP"];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                var = v.ProductTemperature;
                                if (_Import == true)
                                {
                                    impVarColl.Add(UID + "_TEMP", var);
                                }
                            }
                            _ImpKey = UID + "_TEMP";
                            break;
                        }
                    }
                    return var;
                }
            }

            return var;
        }

        /// <summary>
        /// Mixer quantities are read on the valve inserted after the mixer, because once
        /// AddValveToCorrectMixerOutPressure has run the mixer's original outlet stream is that
        /// valve's product. Without the valve, which FindValveNextToMixer detects through
        /// OutletValveAdded, the result is null. Most keys use the product stream's name, the same
        /// text GetStreamVarGeneral uses when given that stream.
        /// </summary>
        private RealVariable GetMixerVarGeneral(string UID, string varType)
        {
            RealVariable var = null;

            Valve valve = FindValveNextToMixer(UID);
            if (valve != null)
            {
                ProcessStream product = valve.AttachedProducts[0] as ProcessStream;

                if (product != null)
                {
                    switch (varType)
                    {
                        case "DP":
                            {
                                if (_Import && impVarColl.Keys.Contains(product.name + "_DP"))
                                {
                                    var = impVarColl[product.name + "_DP"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    // The DP of a mixer is the inserted valve's pressure drop.
                                    var = valve.PressureDrop;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(product.name + "_DP", var);
                                    }
                                }
                                _ImpKey = product.name + "_DP";
                                break;
                            }
                        case "PRES":
                            {
                                if (_Import && impVarColl.Keys.Contains(product.name + "_PRES"))
                                {
                                    var = impVarColl[product.name + "_PRES"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = product.Pressure;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(product.name + "_PRES", var);
                                    }
                                }
                                // A zero valve drop is erased on the driven side once the outlet
                                // pressure has been chosen.
                                if (valve.PressureDrop.Value == 0 && !_Import)
                                    valve.PressureDrop.Erase();
                                _ImpKey = UID + "_PRES";
                                break;
                            }
                        case "TEMP":
                            {
                                if (_Import && impVarColl.Keys.Contains(product.name + "_TEMP"))
                                {
                                    var = impVarColl[product.name + "_TEMP"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = product.Temperature;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(product.name + "_TEMP", var);
                                    }

                                }
                                _ImpKey = product.name + "_TEMP";
                                break;
                            }
                    }
                }
            }
            return var;
        }

        /// <summary>
        /// Reads pressure, temperature or a flow rate from the stream named UID, found through
        /// GetProcessStream; a missing stream or an unlisted varType gives null. For RATE the flow
        /// basis picks the variable: M molar flow, WT mass flow, LV standard liquid volume flow, GV
        /// standard gas flow.
        /// </summary>
        private RealVariable GetStreamVarGeneral(string UID, string varType, string flowbasis)
        { 
            RealVariable var = null;

            ProcessStream strm = GetProcessStream(UID);
            if (strm != null)
            {
                switch (varType)
                {
                    case "PRES":
                        {
                            if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                            {
                                var = impVarColl[UID + "_PRES"];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                var = strm.Pressure;
                                if (_Import == true)
                                {
                                    impVarColl.Add(UID + "_PRES", var);
                                }
                            }
                            _ImpKey = UID + "_PRES";
                            break;
                        }
                    case "RATE":
                        {
                            // The key carries the basis, so two rates of one stream stay apart:
                            // stream S1 gives "S1_RATE_M" for its molar flow and "S1_RATE_WT" for
                            // its mass flow.
                            string Key = UID + "_RATE_" + flowbasis;
                            if (_Import && impVarColl.Keys.Contains(Key))
                            {
                                var = impVarColl[Key];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                if (flowbasis == "M")
                                    var = strm.MolarFlow;
                                else if (flowbasis == "WT")
                                    var = strm.MassFlow;
                                else if (flowbasis == "LV")
                                    var = strm.StdLiqVolFlow;
                                else if (flowbasis == "GV")
                                    var = strm.StdGasFlow;

                                if (_Import == true)
                                {
                                    impVarColl.Add(Key, var);
                                }
                            }
                            _ImpKey = Key;
                            break;
                        }
                    case "TEMP":
                        {
                            if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                            {
                                var = impVarColl[UID + "_TEMP"];
                                _ImpVarExist = true;
                            }
                            else
                            {
                                var = strm.Temperature;
                                if (_Import == true)
                                {
                                    impVarColl.Add(UID + "_TEMP", var);
                                }
                            }
                            _ImpKey = UID + "_TEMP";
                            break;
                        }
                }
            }
            return var;
        }

        /// <summary>
        /// Pump quantities: product temperature and pressure, work and head come from typed
        /// properties, while the pressure drop and pressure ratio are read through backdoor paths
        /// on the pump. A UID absent from the pump collection gives null.
        /// </summary>
        private RealVariable GetPumpVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            PumpOp pump = _Flowsheet.Operations["PumpOpObject"][UID] as PumpOp;
            if (pump == null)
                return null;
            // The backdoor view is taken once because the PRES, DP and PRAT cases all read through
            // it.
            Aspentech.HYSYS.BackDoor pumpBD = pump as Aspentech.HYSYS.BackDoor;

            switch (varType)
            {
                case "TEMP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                        {
                            var = impVarColl[UID + "_TEMP"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = pump.ProductTemperature;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_TEMP", var);
                            }
                        }
                        _ImpKey = UID + "_TEMP";
                        break;
                    }
                case "PRES":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                        {
                            var = impVarColl[UID + "_PRES"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = pump.ProductPressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PRES", var);
                            }
                            else
                            {
                                // On the driven side the pump's pressure-drop variable is erased
                                // when zero, so that the product pressure written by the formula
                                // is not competing with a specified drop.
                                RealVariable pressureDrop = pumpBD.get_BackDoorVariable(":PressureDrop.500").Variable as RealVariable;
                                if (pressureDrop.Value == 0)
                                    pressureDrop.Erase();
                            }
                        }
                        _ImpKey = UID + "_PRES";
                        break;
                    }
                case "DP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                        {
                            var = impVarColl[UID + "_DP"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            // The DP case reads the same backdoor path that the PRES case erases
                            // when zero, so both lookups on one pump refer to one drop variable.
                            var = pumpBD.get_BackDoorVariable(":PressureDrop.500").Variable as RealVariable;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DP", var);
                            }
                        }
                        _ImpKey = UID + "_DP";
                        break;
                    }
                case "WORK":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_WORK"))
                        {
                            var = impVarColl[UID + "_WORK"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = pump.Work;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_WORK", var);
                            }
                        }
                        _ImpKey = UID + "_WORK";
                        break;
                    }
                case "HEAD":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_HEAD"))
                        {
                            var = impVarColl[UID + "_HEAD"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = pump.Head;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_HEAD", var);
                            }
                        }
                        _ImpKey = UID + "_HEAD";
                        break;
                    }
                case "PRAT":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PRAT"))
                        {
                            var = impVarColl[UID + "_PRAT"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            // The pressure ratio has no typed property here and is read through
                            // its own backdoor path.
                            var = pumpBD.get_BackDoorVariable(":Ratio.501").Variable as RealVariable;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PRAT", var);
                            }
                        }
                        _ImpKey = UID + "_PRAT";
                        break;
                    }
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Valve quantities: product temperature and pressure, and pressure drop. For PRES and DP a
        /// zero pressure drop is erased on the driven side after the variable has been chosen, so
        /// the returned variable is picked before the erase.
        /// </summary>
        private RealVariable GetValveVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            Valve valve = _Flowsheet.Operations["ValveOpObject"][UID] as Valve;
            if (valve == null)
                return null;
            switch (varType)
            {
                case "TEMP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                        {
                            var = impVarColl[UID + "_TEMP"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_TEMP";
                        }
                        else
                        {
                            var = valve.ProductTemperature;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_TEMP", var);
                            }
                        }
                        break;
                    }
                case "PRES":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                        {
                            var = impVarColl[UID + "_PRES"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = valve.ProductPressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PRES", var);
                            }
                        }

                        if (valve.PressureDrop.Value == 0 && !_Import)
                            valve.PressureDrop.Erase();
                        _ImpKey = UID + "_PRES";
                        break;
                    }
                case "DP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                        {
                            var = impVarColl[UID + "_DP"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = valve.PressureDrop;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DP", var);
                            }
                        }

                        if (valve.PressureDrop.Value == 0 && !_Import)
                            valve.PressureDrop.Erase();
                        _ImpKey = UID + "_DP";
                        break;
                    }
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Column quantities, dispatched on the first four characters of varType, so varType needs
        /// at least four characters or Substring throws. The tray-based codes TEMP and PRES read
        /// _Def.TrayNumber, DUTY and DNAM go through HandleColumnDuty, and DPCO and PROD may only
        /// raise _AddSpecialVar. Most values are read through backdoor paths on the column that
        /// embed a stage index.
        /// </summary>
        private RealVariable GetColumnVarGeneral(string UID, string varType, string flowbasis, bool bImport)
        {
            RealVariable var = null;
            ColumnOp tower = _Flowsheet.Operations["ColumnOp"][UID] as ColumnOp;
            if (tower == null) return null;
            BackDoor BDTower = tower as BackDoor;
            // Both the HYSYS column and its parsed data must exist; either missing gives null
            // before any code is read.
            HySysDataTrans.HYSYSColumn ColumnData = GetColumnData(UID);
            if (ColumnData == null)
                return null;
            string sMainCode = varType.Substring(0, 4);
            switch (sMainCode)
            {
                case "REFL":
                    // The reflux entry is reused or added whatever _Import is, so a lookup of the
                    // driven property also fills the cache. The path names the condenser stage as
                    // the UID followed by "_Condenser".
                    if (impVarColl.Keys.Contains(UID + "_REFL"))
                    {
                        var = impVarColl[UID + "_REFL"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        string sRefPath = "FlowSht.600/ColumnStage.500.0(" + UID + "_Condenser)/SepStage.300:MolarFlow.302";
                        var = BDTower.get_BackDoorVariable(sRefPath).Variable as RealVariable;
                        impVarColl.Add(UID+"_REFL", var);
                    }
                    _ImpKey = UID + "_REFL";
                    break;
                case "RRAT":
                    // The reflux ratio is read through a fixed backdoor path on the column and
                    // cached on both sides, as REFL is.
                    if(impVarColl.Keys.Contains(UID+"_RRAT"))
                    {
                        var = impVarColl[UID+"_RRAT"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = BDTower.get_BackDoorVariable("FlowSht.600:ExtraData.500.34").Variable as RealVariable;
                        impVarColl.Add(UID + "_RRAT", var);
                    }
                    _ImpKey = UID + "_RRAT";
                    break;
                case "TEMP":
                    // The key carries the tray, so temperatures of different trays get their own
                    // variables.
                    if (impVarColl.Keys.Contains(UID + "_TEMP_" + _Def.TrayNumber))
                    {
                        var = impVarColl[UID + "_TEMP_" + _Def.TrayNumber];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        // With a condenser the stage index is one below the tray number: tray 5
                        // reads stage 4, while tray 0 stays 0. Without a condenser the tray number
                        // is used as the index.
                        int StageNO = _Def.TrayNumber;
                        if (GetColumnData(UID).bCondenserExist && StageNO > 0)
                            StageNO--;
                        string sTempPath = "FlowSht.600/ColumnStage.500." + StageNO.ToString() + "/SepStage.300/Fluid.300:Temperature.0";
                        var = BDTower.get_BackDoorVariable(sTempPath).Variable as RealVariable;
                        impVarColl.Add(UID + "_TEMP_" + _Def.TrayNumber, var);
                    }
                    _ImpKey = UID + "_TEMP_" + _Def.TrayNumber;
                    break;
                case "DUTY":
                    // The duty number is the text GetParentheses returns, cut before its first
                    // comma and parsed with int.Parse, which throws on non-numeric text. If that
                    // text is "2,KW", duty 2 is used and the key for column T1 becomes
                    // "T1_DUTY_2".
                    string strInPara = ParseUtilty.GetParentheses(varType);
                    if (strInPara.Contains(","))
                    {
                        strInPara = strInPara.Remove(strInPara.IndexOf(","));
                    }
                    int DutyNO = int.Parse(strInPara);
                    _ImpKey = UID + "_DUTY_" + DutyNO.ToString();
                    var = HandleColumnDuty(ColumnData, DutyNO, _ImpKey, BDTower);
                    break;
                case "DNAM":
                    // A duty given by name is turned into its number first; an unknown name ends
                    // the lookup with null and no new _ImpKey. Named and numbered references to
                    // one duty share the key "UID_DUTY_n".
                    int NameNO = GetDutyIDFromName(ColumnData, varType);
                    if (NameNO == -1)
                        break;
                    _ImpKey = UID + "_DUTY_" + NameNO.ToString();
                    var = HandleColumnDuty(ColumnData, NameNO, _ImpKey, BDTower);
                    break;
                case "PCON":
                    // PCON always reads stage 1's pressure, whereas PTOP below picks stage 1 or 0
                    // depending on the condenser.
                    if (_Import && impVarColl.Keys.Contains(UID + "_PCON"))
                    {
                        var = impVarColl[UID + "_PCON"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = BDTower.get_BackDoorVariable("FlowSht.600/ColumnStage.500.1:Pressure.300").Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_PCON", var);
                        }
                    }
                    _ImpKey = UID + "_PCON";
                    break;
                case "PTOP":
                    if (_Import && impVarColl.Keys.Contains(UID + "_PTOP"))
                    {
                        var = impVarColl[UID + "_PTOP"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        // The top is stage 1 when a condenser exists and stage 0 otherwise;
                        // GetImpColumnPTopVar uses the same rule.
                        if (ColumnData.bCondenserExist)
                            var = BDTower.get_BackDoorVariable("FlowSht.600/ColumnStage.500.1:Pressure.300").Variable as RealVariable;
                        else
                            var = BDTower.get_BackDoorVariable("FlowSht.600/ColumnStage.500.0:Pressure.300").Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_PTOP", var);
                        }
                    }

                    _ImpKey = UID + "_PTOP";
                    break;
                case "DPCO":
                    // On import a pressure difference needs two cells, so only _AddSpecialVar is
                    // raised and GetImportCells builds the bottom-minus-top terms. On the driven
                    // side the bottom tray's stage is read: with 12 stages, a condenser and a
                    // reboiler the index is 12 - 1 - 1 = 10. This branch uses _Data, the driven
                    // column, and sets no _ImpKey.
                    if (_Import)
                    {
                        _AddSpecialVar = true;
                        break;
                    }
                    int StageNO1 = (_Data as HySysDataTrans.HYSYSColumn).stageNumber;
                    if ((_Data as HySysDataTrans.HYSYSColumn).bCondenserExist)
                        StageNO1 -= 1;
                    if ((_Data as HySysDataTrans.HYSYSColumn).bReboilerExist)
                        StageNO1 -= 1;
                    string sPath1 = "FlowSht.600/ColumnStage.500." + StageNO1.ToString() + ":Pressure.300";
                    var = BDTower.get_BackDoorVariable(sPath1).Variable as RealVariable;
                    break;
                case "PROD":
                    // PROD only raises _AddSpecialVar and returns null. GetImportCells has no form
                    // for it, so a PROD reference yields no cells and the define stays
                    // unconverted; on the driven side GetExportCell falls back to the column spec
                    // path when one is given.
                    _AddSpecialVar = true;
                   break;
                case "PRES":
                    if (_Import && impVarColl.Keys.Contains(UID + "_PRES_" + _Def.TrayNumber))
                    {
                        var = impVarColl[UID + "_PRES_" + _Def.TrayNumber];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        // Tray pressure uses the same condenser offset as TEMP, and the key
                        // carries the tray number, as in "T1_PRES_7" for tray 7.
                        int StageNO2 = _Def.TrayNumber;
                        if (GetColumnData(UID).bCondenserExist && StageNO2 > 0)
                            StageNO2--;
                        string sPath2 = "FlowSht.600/ColumnStage.500." + StageNO2.ToString() + ":Pressure.300";
                        var = BDTower.get_BackDoorVariable(sPath2).Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_PRES_" + _Def.TrayNumber, var);
                        }
                    }
                    _ImpKey = UID + "_PRES_" + _Def.TrayNumber;
                    break;
                default:
                    break;
            }

            return var;
        }

        /// <summary>
        /// Returns the first parsed column with the UID, or null.
        /// </summary>
        private HySysDataTrans.HYSYSColumn GetColumnData(string UID)
        {
            HySysDataTrans.HYSYSColumn ColumnData = null;
            foreach (HySysDataTrans.HYSYSColumn col in _HyTree._PFDObject.HYSYSColumns)
            {
                if (col.UID == UID)
                {
                    ColumnData = col;
                    break;
                }
            }
            return ColumnData;
        }

        /// <summary>
        /// Duty names are compared with the text ParseUtilty.GetStringValue takes from dutyName;
        /// each DutySpec entry is checked through the Name of the first value in its inner map. The
        /// first matching duty id is returned, and -1 when none matches or there are no duty specs
        /// at all, which GetColumnVarGeneral turns into a null result.
        /// </summary>
        private int GetDutyIDFromName(HySysDataTrans.HYSYSColumn colData, string dutyName)
        {
            if (colData.DutySpec.Count == 0)
                return -1;
            int DutyID = -1;
            foreach (int ID in colData.DutySpec.Keys)
            {
                if (colData.DutySpec[ID].Values.First().Name == ParseUtilty.GetStringValue(dutyName))
                {
                    DutyID = ID;
                    break;
                }
            }

            return DutyID;
        }

        /// <summary>
        /// Classifies a duty by the stage carrying it, the first key of its DutySpec entry: 0
        /// condenser, 2 reboiler, 3 a heat stream listed under "UID_id", 1 any other stage, -1
        /// unknown id. Example, column T1 with 15 stages, condenser and reboiler: a duty on stage 1
        /// gives 0, on stage 15 gives 2, and duty 4 on stage 8 gives 3 when QStreamForDuty holds
        /// "T1_4", else 1.
        /// </summary>
        private int IsDutyForCondenserORReboiler(HySysDataTrans.HYSYSColumn colData, int dutyID)
        {
            int Position = -1;
            if (!colData.DutySpec.Keys.Contains(dutyID))
                return -1;

            int StageNO = colData.DutySpec[dutyID].Keys.First();
            if (StageNO == 1 && colData.bCondenserExist)
                Position = 0;
            else if (StageNO == colData.stageNumber)
            {
                if (colData.bReboilerExist)
                    Position = 2;
                else if (colData.QStreamForDuty.Keys.Contains(colData.UID + "_" + dutyID.ToString()))
                    Position = 3;
             }
            else if (colData.QStreamForDuty.Keys.Contains(colData.UID + "_" + dutyID.ToString()))
            {
                Position = 3;
            }
            else
            {
                Position = 1;
            }
          // A duty on the last stage with no reboiler and no listed heat stream keeps -1, which
          // HandleColumnDuty turns into null.
          return Position;           
        }

        /// <summary>
        /// Import side: a cached entry is reused, or the position from IsDutyForCondenserORReboiler
        /// picks the condenser's or reboiler's heat flow, the listed heat stream's heat flow, or a
        /// heat flow read through a backdoor on the paColl entry keyed by the duty number; the
        /// result is cached under key. Position -1 returns null before caching. Driven side: the
        /// variable at _Def.sColumnSpecName on the column backdoor, or null when that path is
        /// empty.
        /// </summary>
        private RealVariable HandleColumnDuty(HySysDataTrans.HYSYSColumn columnData, int dutyNO, string key, BackDoor colBD)
        {
            RealVariable var = null;
            if (_Import)
            {
                if (impVarColl.Keys.Contains(key))
                {
                    var = impVarColl[key];
                    _ImpVarExist = true;
                }
                else
                {
                    if (IsDutyForCondenserORReboiler(columnData, dutyNO) == 0)
                    {
                        var = columnData.conderser.HeatFlow;
                    }
                    else if (IsDutyForCondenserORReboiler(columnData, dutyNO) == 2)
                    {
                        var = columnData.reboiler.HeatFlow;
                    }
                    else if (IsDutyForCondenserORReboiler(columnData, dutyNO) == 3)
                    {
                        var = columnData.QStreamForDuty[columnData.UID + "_" + dutyNO.ToString()].HeatFlow;
                    }
                    else if (IsDutyForCondenserORReboiler(columnData, dutyNO) == 1)
                    {
                        if(columnData.paColl.Keys.Contains(dutyNO.ToString()))
                            var = columnData.paColl[dutyNO.ToString()].get_BackDoorVariable(":HeatFlow.510").Variable as RealVariable;
                    }
                    else
                        return null;
                    // Cached only on the import side; the driven side below reads through the spec
                    // path each time.
                    impVarColl.Add(key, var);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_Def.sColumnSpecName))
                    var = colBD.get_BackDoorVariable(_Def.sColumnSpecName).Variable as RealVariable;
            }
            return var;
        }

        /// <summary>
        /// Splitter quantities are read on the valve placed before the splitter, with keys built
        /// from that valve's product stream name; without that valve (InletValveAdded false) the
        /// result is null. PRES and DP read the valve's product pressure and pressure drop, and
        /// only the PRES case erases a zero drop on the driven side.
        /// </summary>
        private RealVariable GetSplitterVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            Valve valve = FindValveBeforeSplitter(UID);
            if (valve != null)
            {
                ProcessStream product = valve.AttachedProducts[0] as ProcessStream;
                if (product != null)
                {
                    switch (varType)
                    {
                        case "TEMP":
                            {
                                if (_Import && impVarColl.Keys.Contains(product.name + "_TEMP"))
                                {
                                    var = impVarColl[product.name + "_TEMP"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = product.Temperature;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(product.name + "_TEMP", var);
                                    }
                                }
                                _ImpKey = product.name + "_TEMP";
                                break;
                            }
                        case "PRES":
                            {
                                if (_Import && impVarColl.Keys.Contains(product.name + "_PRES"))
                                {
                                    var = impVarColl[product.name + "_PRES"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = product.Pressure;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(product.name + "_PRES", var);
                                    }
                                }

                                if (valve.PressureDrop.Value == 0 && !_Import)
                                    valve.PressureDrop.Erase();
                                _ImpKey = product.name + "_PRES";
                                break;
                            }
                        case "DP":
                            {
                                if (_Import && impVarColl.Keys.Contains(product.name + "_DP"))
                                {
                                    var = impVarColl[product.name + "_DP"];
                                    _ImpVarExist = true;
                                }
                                else
                                {
                                    var = valve.PressureDrop;
                                    if (_Import == true)
                                    {
                                        impVarColl.Add(product.name + "_DP", var);
                                    }
                                }
                                _ImpKey = product.name + "_DP";
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            return var;
        }

        /// <summary>
        /// Compressor quantities from typed properties: product temperature and pressure, DeltaP,
        /// adiabatic head and efficiency, feed pressure, speed and polytropic efficiency, all keyed
        /// by the UID. Unlike the valve and pump getters, nothing is erased here.
        /// </summary>
        private RealVariable GetCompressorVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            CompressOp comp = _Flowsheet.Operations["CompressorObject"][UID] as CompressOp;
            if (comp == null)
                return null;
            switch (varType)
            {
                case "TEMP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                        {
                            var = impVarColl[UID + "_TEMP"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.ProductTemperature;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_TEMP", var);
                            }
                        }
                        _ImpKey = UID + "_TEMP";
                        break;
                    }
                case "PRES":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                        {
                            var = impVarColl[UID + "_PRES"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.ProductPressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PRES", var);
                            }
                        }
                        _ImpKey = UID + "_PRES";
                        break;
                    }
                case "DP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                        {
                            var = impVarColl[UID + "_DP"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.DeltaP;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DP", var);
                            }
                        }
                        _ImpKey = UID + "_DP";
                        break;
                    }
                case "HEAD":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_HEAD"))
                        {
                            var = impVarColl[UID + "_HEAD"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.AdiabaticHead;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_HEAD", var);
                            }
                        }
                        _ImpKey = UID + "_HEAD";
                        break;
                    }
                case "EFF":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_EFF"))
                        {
                            var = impVarColl[UID + "_EFF"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.CompAdiabaticEff;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_EFF", var);
                            }
                        }
                        _ImpKey = UID + "_EFF";
                        break;
                    }
                case "PIN":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PIN"))
                        {
                            var = impVarColl[UID + "_PIN"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.FeedPressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PIN", var);
                            }
                        }
                        _ImpKey = UID + "_PIN";
                        break;
                    }
                case "RPM":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_RPM"))
                        {
                            var = impVarColl[UID + "_RPM"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.SpeedInCompressor;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_RPM", var);
                            }
                        }
                        _ImpKey = UID + "_RPM";
                        break;
                    }
                case "POLY":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_POLY"))
                        {
                            var = impVarColl[UID + "_POLY"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = comp.CompPolytropicEff;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_POLY", var);
                            }
                        }
                        _ImpKey = UID + "_POLY";
                        break;
                    }
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Expander quantities, laid out like the compressor's, with Energy for WORK and
        /// ExpAdiabaticEff for EFF. PDES and unlisted codes return null and leave _ImpKey as it
        /// was.
        /// </summary>
        private RealVariable GetExpanderVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            ExpandOp exp = _Flowsheet.Operations["ExpandOp"][UID] as ExpandOp;
            if (exp == null)
                return null;
            switch (varType)
            {
                case "TEMP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                        {
                            var = impVarColl[UID + "_TEMP"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = exp.ProductTemperature;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_TEMP", var);
                            }
                        }
                        _ImpKey = UID + "_TEMP";
                    }
                    break;
                case "PRES":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                        {
                            var = impVarColl[UID + "_PRES"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = exp.ProductPressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PRES", var);
                            }
                        }
                        _ImpKey = UID + "_PRES";
                        break;
                    }
                case "DP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                        {
                            var = impVarColl[UID + "_DP"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = exp.DeltaP;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DP", var);
                            }
                        }
                        _ImpKey = UID + "_DP";
                        break;
                    }
                case "WORK":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_WORK"))
                        {
                            var = impVarColl[UID + "_WORK"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = exp.Energy;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_WORK", var);
                            }
                        }
                        _ImpKey = UID + "_WORK";
                        break;
                    }
                case "HEAD":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_HEAD"))
                        {
                            var = impVarColl[UID + "_HEAD"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = exp.AdiabaticHead;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_HEAD", var);
                            }
                        }
                        _ImpKey = UID + "_HEAD";
                        break;
                    }
                case "PIN":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PIN"))
                        {
                            var = impVarColl[UID + "_PIN"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = exp.FeedPressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PIN", var);
                            }
                        }
                        _ImpKey = UID + "_PIN";
                        break;
                    }
                case "EFF":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_EFF"))
                        {
                            var = impVarColl[UID + "_EFF"];
                            _ImpVarExist = true;
                        }
                        else
                        {
                            var = exp.ExpAdiabaticEff;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_EFF", var);
                            }
                        }
                        _ImpKey = UID + "_EFF";
                        break;
                    }
                case "PDES":
                    
                    break;
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Pipe quantities. DIAM, LENG and AROU read backdoor paths ending in ".0"; for a pipe with
        /// more segments HandlePipeSpecialDefineWithSpreadsheet writes the same formula to the
        /// paths ending in ".1", ".2" and so on. Only the DP case erases a zero drop on the driven
        /// side.
        /// </summary>
        private RealVariable GetPipeVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            PipeSegment pipe = _Flowsheet.Operations["PipeSegObject"][UID] as PipeSegment;
            if (pipe == null)
                return null;

            Aspentech.HYSYS.BackDoor pipeBD = pipe as Aspentech.HYSYS.BackDoor;
            switch (varType)
            {
                case "DIAM":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DIAM"))
                    {
                        var = impVarColl[UID + "_DIAM"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = pipeBD.get_BackDoorVariable(":SmallLength.550.0").Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DIAM", var);
                        }
                    }
                    _ImpKey = UID + "_DIAM";
                    break;
                }
                case "DUTY":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                    {
                        var = impVarColl[UID + "_DUTY"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = pipe.HeatFlow;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DUTY", var);
                        }
                    }
                    _ImpKey = UID + "_DUTY";
                    break;
                }
                case "U":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_U"))
                    {
                        var = impVarColl[UID + "_U"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = pipe.OverallHTC;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_U", var);
                        }
                    }
                    _ImpKey = UID + "_U";
                    break;
                }
                case "DP":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                    {
                        var = impVarColl[UID + "_DP"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = pipe.PressureDrop;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DP", var);
                        }
                    }

                    if (pipe.PressureDrop.Value == 0 && !_Import)
                        pipe.PressureDrop.Erase();
                    _ImpKey = UID + "_DP";
                    break;
                }
                case "TAMB":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_TAMB"))
                    {
                        var = impVarColl[UID + "_TAMB"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = pipe.AmbientTemp;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_TAMB", var);
                        }
                    }
                    _ImpKey = UID + "_TAMB";
                    break;
                }
                case "LENG":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_LENG"))
                    {
                        var = impVarColl[UID + "_LENG"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = pipeBD.get_BackDoorVariable(":Length.551.0").Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_LENG", var);
                        }
                    }
                    _ImpKey = UID + "_LENG";
                    break;
                }
                case "AROU":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_AROU"))
                    {
                        var = impVarColl[UID + "_AROU"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = pipeBD.get_BackDoorVariable(":Length.552.0").Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_AROU", var);
                        }
                    }
                    _ImpKey = UID + "_AROU";
                    break;
                }
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Routes an HX reference by the parsed exchanger type of the first entry with the UID:
        /// heater to GetHeaterVar, cooler to GetCoolerVar, two-sided to GetTwoSideHeatExchangerVar.
        /// Any other type, or a UID in no entry, gives null.
        /// </summary>
        private RealVariable GetHXVarGeneral(string UID, string varType)
        {
            RealVariable var = null;

            foreach (HySysDataTrans.HYSYSHeatExchanger exch in _HyTree._PFDObject.HYSYSHeatExchanges)
            {
                if (exch.UID == UID)
                {
                    if (exch.ExchangerType == HySysDataTrans.HysysHeatExchangerType.Heater)
                    {
                        var = GetHeaterVar(UID, varType);
                    }
                    else if (exch.ExchangerType == HySysDataTrans.HysysHeatExchangerType.Cooler)
                    {
                        var = GetCoolerVar(UID, varType);
                    }
                    else if (exch.ExchangerType == HySysDataTrans.HysysHeatExchangerType.TwoSide)
                    {
                        var = GetTwoSideHeatExchangerVar(UID, varType);
                    }
                    break;
                }
            }
            return var;
        }

        /// <summary>
        /// HXRI references are always read as two-sided exchangers, without checking the parsed
        /// type.
        /// </summary>
        private RealVariable GetHXRIGVarGeneral(string UID, string varType)
        {
            return GetTwoSideHeatExchangerVar(UID, varType);
        }

        /// <summary>
        /// Heater quantities. A heater has one process side, which the codes treat as the cold
        /// side: any code starting with TEMP becomes CTEM and any starting with DP becomes CDP, so
        /// "TEMP" for heater E1 is cached as "E1_CTEM". Codes that match no case return null.
        /// </summary>
        private RealVariable GetHeaterVar(string UID, string varType)
        {
            RealVariable var = null;
            HeaterOp heater = _Flowsheet.Operations["HeaterOpObject"][UID] as HeaterOp;
            Aspentech.HYSYS.BackDoor HeaterBD = heater as Aspentech.HYSYS.BackDoor;
            if (heater == null)
                return null;
            if (varType.ToUpper().StartsWith("TEMP"))
                varType = "CTEM";
            else if (varType.ToUpper().StartsWith("DP"))
                varType = "CDP";
            switch (varType)
            {
                case "DUTY":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                    {
                        var = impVarColl[UID + "_DUTY"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = heater.Duty;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DUTY", var);
                        }
                    }
                    _ImpKey = UID + "_DUTY";
                    break;
                }
                case "CTEM":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CTEM"))
                    {
                        var = impVarColl[UID + "_CTEM"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = heater.ProductTemperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CTEM", var);
                        }
                    }
                    _ImpKey = UID + "_CTEM";
                    break;
                }
                case "CLFR"://cold liquid fraction
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CLFR"))
                    {
                        var = impVarColl[UID + "_CLFR"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = heater.ProductStream.VapourFraction;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CLFR", var);
                        }
                    }
                    _ImpKey = UID + "_CLFR";
                    break;
                }
                case "CDTB":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CDTB"))
                    {
                        var = impVarColl[UID + "_CDTB"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        // Bubble-point (true) or dew-point (false) temperature of the cold outlet
                        // of the heater named by UID.
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, false).name, true);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CDTB", var);
                        }
                    }
                    _ImpKey = UID + "_CDTB";
                    break;
                }
                case "CDTA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CDTA"))
                    {
                        var = impVarColl[UID + "_CDTA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, false).name, false);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CDTA", var);
                        }
                    }
                    _ImpKey = UID + "_CDTA";
                    break;
                }
                case "CDP":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CDP"))
                    {
                        var = impVarColl[UID + "_CDP"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        // The CDP variable comes from a backdoor path on the heater, while the
                        // zero check and erase below use the heater's typed PressureDrop.
                        var = HeaterBD.get_BackDoorVariable(":PressureDrop.511").Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CDP", var);
                        }
                    }
                    if (heater.PressureDrop.Value == 0 && !_Import)
                        heater.PressureDrop.Erase();
                    _ImpKey = UID + "_CDP";
                    break;
                }
                case "PRES":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                    {
                        var = impVarColl[UID + "_PRES"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = heater.ProductPressure;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_PRES", var);
                        }
                    }
                    if (heater.PressureDrop.Value == 0 && !_Import)
                        heater.PressureDrop.Erase();
                    _ImpKey = UID + "_PRES";
                    break;
                }
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Cooler quantities, mirroring GetHeaterVar on the hot side: codes starting with TEMP
        /// become HTEM and codes starting with DP become HDP, so "TEMP" for cooler E2 is cached as
        /// "E2_HTEM".
        /// </summary>
        private RealVariable GetCoolerVar(string UID, string varType)
        {
            RealVariable var = null;
            CoolerOp cooler = _Flowsheet.Operations["CoolerOpObject"][UID] as CoolerOp;
            Aspentech.HYSYS.BackDoor CoolerBD = cooler as Aspentech.HYSYS.BackDoor;
            if (cooler == null)
                return null;
            if (varType.ToUpper().StartsWith("TEMP"))
                varType = "HTEM";
            else if (varType.ToUpper().StartsWith("DP"))
                varType = "HDP";
            switch (varType)
            {
                case "DUTY":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                    {
                        var = impVarColl[UID + "_DUTY"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = cooler.Duty;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DUTY", var);
                        }
                    }
                    _ImpKey = UID + "_DUTY";
                    break;
                }
                case "HTEM":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HTEM"))
                    {
                        var = impVarColl[UID + "_HTEM"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = cooler.ProductTemperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HTEM", var);
                        }
                    }
                    _ImpKey = UID + "_HTEM";
                    break;
                }
                case "HLFR"://hot liquid fraction
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HLFR"))
                    {
                        var = impVarColl[UID + "_HLFR"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = cooler.ProductStream.VapourFraction;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HLFR", var);
                        }
                    }
                    _ImpKey = UID + "_HLFR";
                    break;
                }
                case "HDTB":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HDTB"))
                    {
                        var = impVarColl[UID + "_HDTB"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        // Bubble-point (true) or dew-point (false) temperature of the cooler's
                        // hot-side outlet, read from a new reference stream.
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, true).name, true);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HDTB", var);
                        }
                    }
                    _ImpKey = UID + "_HDTB";
                    break;
                }
                case "HDTA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HDTA"))
                    {
                        var = impVarColl[UID + "_HDTA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, true).name, false);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HDTA", var);
                        }
                    }
                    _ImpKey = UID + "_HDTA";
                    break;
                }
                case "HDP":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HDP"))
                    {
                        var = impVarColl[UID + "_HDP"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = CoolerBD.get_BackDoorVariable(":PressureDrop.511").Variable as RealVariable;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HDP", var);
                        }
                    }
                    if (cooler.PressureDrop.Value == 0 && !_Import)
                        cooler.PressureDrop.Erase();
                    _ImpKey = UID + "_HDP";
                    break;
                }
                case "PRES":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                    {
                        var = impVarColl[UID + "_PRES"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = cooler.ProductPressure;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_PRES", var);
                        }
                    }
                    if (cooler.PressureDrop.Value == 0 && !_Import)
                        cooler.PressureDrop.Erase();
                    _ImpKey = UID + "_PRES";
                    break;
                }
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Returns the stream named by the first hot-side (bHot) or cold-side outlet entry of the
        /// exchanger, trimmed of spaces. A UID in no exchanger entry gives null; the chosen outlet
        /// list must hold at least one name, since it is indexed at 0.
        /// </summary>
        private ProcessStream GetHeatExchangerProduct(string UID, bool bHot)
        {
            ProcessStream product = null;
            foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
            {
                if (hx.UID == UID)
                {
                    if (bHot)
                    {
                        product = GetProcessStream(hx.HotSideOutletStreams[0].Trim());
                    }
                    else
                    {
                        product = GetProcessStream(hx.ColdSideOutletStreams[0].Trim());
                    }
                    break;
                }
            }
            return product;
        }

        /// <summary>
        /// Builds a reference stream for a bubble or dew temperature: a stream is fetched under a
        /// new name from NameHelper.CreateName, linked to the original stream through a backdoor
        /// attach, three backdoor flags are written, and its vapour fraction is fixed at 0 for the
        /// bubble point or 1 for the dew point. Each call adds another such stream; the callers
        /// cache the result on import only.
        /// </summary>
        private RealVariable GetHXRefStreamVariable(string sid, bool bBubble)
        {
            BackDoor origialStream = GetProcessStream(sid) as BackDoor;
            string sname = Common.NameHelper.CreateName(true);
            ProcessStream refStream = GetProcessStream(sname);
            (refStream as BackDoor).SendAttachObject(":MaterialStream.500.500", origialStream);
            BackDoor BD = refStream as BackDoor;
            (BD.get_BackDoorVariable(":Boolean.540").Variable as InternalRealVariable).Value = 0;
            (BD.get_BackDoorVariable(":Boolean.541").Variable as InternalRealVariable).Value = 0;
            (BD.get_BackDoorVariable(":Boolean.542").Variable as InternalRealVariable).Value = 1;
            if (bBubble)
                refStream.VapourFractionValue = 0;
            else
                refStream.VapourFractionValue = 1;
            // The returned temperature belongs to the new reference stream, not to the original
            // outlet.
            return refStream.Temperature;
        }

        /// <summary>
        /// Two-sided exchanger quantities. Temperature and vapour-fraction codes are keyed by the
        /// outlet stream's name, while duty, pressure drops, bubble and dew temperatures, area, UA,
        /// LMTD and fouling are keyed by the exchanger UID. The approach codes HICO, HOCI and HOCO
        /// only raise _AddSpecialVar; TMIN, TOLE and unlisted codes return null.
        /// </summary>
        private RealVariable GetTwoSideHeatExchangerVar(string UID, string varType)
        {
            RealVariable var = null;
            HeatExchanger HX = _Flowsheet.Operations["HeatExOpObject"][UID] as HeatExchanger;
            if (HX == null)
                return null;

            ProcessStream strm = null;
            switch (varType)
	        {
                case "DUTY":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                    {
                        var = impVarColl[UID + "_DUTY"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = (HX as Aspentech.HYSYS.BackDoor).get_BackDoorVariable("ExchPerf.500:HeatFlow.300").Variable as RealVariable;
                        var = HX.Duty;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DUTY", var);
                        }
                    }
                    _ImpKey = UID + "_DUTY";
                    break;
                }
                case "CTEM":
                {
                    // The key uses the outlet's name, so for cold outlet S7 it is "S7_CTEM".
                    strm = GetHeatExchangerProduct(UID, false);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_CTEM"))
                    {
                        var = impVarColl[strm.name + "_CTEM"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.Temperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_CTEM", var);
                        }
                    }
                    _ImpKey = strm.name + "_CTEM";
                    break;
                }
                case "CLFR":
                {
                    strm = GetHeatExchangerProduct(UID, false);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_CLFR"))
                    {
                        var = impVarColl[strm.name + "_CLFR"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.VapourFraction;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_CLFR", var);
                        }
                    }
                    _ImpKey = strm.name + "_CLFR";
                    break;
                }
                case "CDTB":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CDTB"))
                    {
                        var = impVarColl[UID + "_CDTB"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, false).name, true);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CDTB", var);
                        }
                    }
                    _ImpKey = UID + "_CDTB";
                    break;
                }
                case "CDTA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CDTA"))
                    {
                        var = impVarColl[UID + "_CDTA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, false).name, false);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CDTA", var);
                        }
                    }
                    _ImpKey = UID + "_CDTA";
                    break;
                }
                case "CDP":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_CDP"))
                    {
                        var = impVarColl[UID + "_CDP"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        // CDP is the tube-side drop and HDP below the shell-side drop; each is
                        // erased when zero on the driven side.
                        var = HX.TubeSidePressureDrop;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_CDP", var);
                        }
                    }

                    if (HX.TubeSidePressureDrop.Value == 0 && !_Import)
                        HX.TubeSidePressureDrop.Erase();
                    _ImpKey = UID + "_CDP";
                    break;
                }
                case "HTEM":
                {
                    strm = GetHeatExchangerProduct(UID, true);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_HTEM"))
                    {
                        var = impVarColl[strm.name + "_HTEM"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.Temperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_HTEM", var);
                        }
                    }
                    _ImpKey = strm.name + "_HTEM";
                    break;
                }
                case "HLFR":
                {
                    strm = GetHeatExchangerProduct(UID, true);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_HLFR"))
                    {
                        var = impVarColl[strm.name + "_HLFR"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.VapourFraction;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_HLFR", var);
                        }
                    }
                    _ImpKey = strm.name + "_HLFR";
                    break;
                }
                case "HDTB":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HDTB"))
                    {
                        var = impVarColl[UID + "_HDTB"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, true).name, true);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HDTB", var);
                        }
                    }
                    _ImpKey = UID + "_HDTB";
                    break;
                }
                case "HDTA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HDTA"))
                    {
                        var = impVarColl[UID + "_HDTA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = GetHXRefStreamVariable(GetHeatExchangerProduct(UID, true).name, false);
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HDTA", var);
                        }
                    }
                    _ImpKey = UID + "_HDTA";
                    break;
                }
                case "HDP":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_HDP"))
                    {
                        var = impVarColl[UID + "_HDP"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = HX.ShellSidePressureDrop;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_HDP", var);
                        }
                    }
                    if ( HX.ShellSidePressureDrop.Value == 0 && !_Import)
                        HX.ShellSidePressureDrop.Erase();
                    _ImpKey = UID + "_HDP";
                    break;
                }
                // HICO has no single variable; GetImportCells and GetExportCell build it from
                // stream temperatures.
                case "HICO":
                {
                    _AddSpecialVar = true;
                    break;
                }
                case "AREA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_AREA"))
                    {
                        var = impVarColl[UID + "_AREA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = HX.Area;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_AREA", var);
                        }
                    }
                    _ImpKey = UID + "_AREA";
                    break;
                }
                case "TTEM":
                {
                    // TTEM reads the cold-side outlet temperature and STEM the hot-side one, each
                    // under its own key suffix, so they do not share entries with CTEM or HTEM of
                    // the same stream.
                    strm = GetHeatExchangerProduct(UID, false);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_TTEM"))
                    {
                        var = impVarColl[strm.name + "_TTEM"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.Temperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_TTEM", var);
                        }
                    }
                    _ImpKey = strm.name + "_TTEM";
                    break;
                }
                case "STEM":
				{
                    strm = GetHeatExchangerProduct(UID, true);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_STEM"))
                    {
                        var = impVarColl[strm.name + "_STEM"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.Temperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_STEM", var);
                        }
                    }
                    _ImpKey = strm.name + "_STEM";
                    break;
				}
                case "UA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_UA"))
                    {
                        var = impVarColl[UID + "_UA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = HX.UA;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_UA", var);
                        }
                    }
                    _ImpKey = UID + "_UA";
                    break;
                }
                case "LMTD":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_LMTD"))
                    {
                        var = impVarColl[UID + "_LMTD"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = HX.Lmtd;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_LMTD", var);
                        }
                    }
                    _ImpKey = UID + "_LMTD";
                    break;
                }
                case "TFOU":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_TFOU"))
                    {
                        var = impVarColl[UID + "_TFOU"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = HX.TubeFouling;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_TFOU", var);
                        }
                    }
                    _ImpKey = UID + "_TFOU";
                    break;
                }
                case "SFOU":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_SFOU"))
                    {
                        var = impVarColl[UID + "_SFOU"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = HX.ShellFouling;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_SFOU", var);
                        }
                    }
                    _ImpKey = UID + "_SFOU";
                    break;
                }
                case "HOCI":
                {
                    _AddSpecialVar = true;
                    break;
                }
                case "HOCO":
                {
                    _AddSpecialVar = true;
                    break;
                }
                case "TMIN":
                {
                    break;
                }
                case "TOLE":
                {
                    break;
                }
                default:
                    break;
	        }
            return var;
        }

        /// <summary>
        /// LNG exchanger variables. "TDUT" is total duty, "TDUTY" shortened to four letters as the
        /// callers pass it, and "MITA" is minimum approach temperature.
        /// </summary>
        private RealVariable GetLNGVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            // The LNG exchanger comes from its own collection, and a missing one gives null. Duty,
            // UA, LMTD and minimum approach are read from typed properties and keyed by the
            // exchanger UID.
            LngOp LNG = _Flowsheet.Operations["LngOpObject"][UID] as LngOp;
            if (LNG == null)
                return null;

            switch (varType)
            {                
                case "TDUT":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_TDUTY"))
                    {
                        var = impVarColl[UID + "_TDUTY"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = LNG.Duty;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_TDUTY", var);
                        }
                    }
                    _ImpKey = UID + "_TDUTY";
                    break;
                }
                case "UA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_UA"))
                    {
                        var = impVarColl[UID + "_UA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = LNG.UA;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_UA", var);
                        }
                    }
                    _ImpKey = UID + "_UA";
                    break;
                }
                case "LMTD":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_LMTD"))
                    {
                        var = impVarColl[UID + "_LMTD"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = LNG.Lmtd;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_LMTD", var);
                        }
                    }
                    _ImpKey = UID + "_LMTD";
                    break;
                }
                case "MITA":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_MITA"))
                    {
                        var = impVarColl[UID + "_MITA"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = LNG.MinApproach;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_MITA", var);
                        }
                    }
                    _ImpKey = UID + "_MITA";
                    break;
                }
                default:
                    break;
            }

            return var;
        }

        /// <summary>
        /// Equilibrium reactor quantities. PRES reads the first product stream and keys it by that
        /// stream's name, while TEMP reads the same stream but keys it by the reactor UID; DP and
        /// DUTY read the reactor itself. CONV has no variable.
        /// </summary>
        private RealVariable GetEquilReactorVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            EquilibriumReactor react = _Flowsheet.Operations["EquilibriumReactorOp"][UID] as EquilibriumReactor;
            if (react == null)
                return null;

            ProcessStream strm = null;
            switch (varType)
            {
                case "PRES":
                {
                    strm = GetProcessStream(((string[])(react.AttachedProducts.Names))[0]);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_PRES"))
                    {
                        var = impVarColl[strm.name + "_PRES"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.Pressure;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_PRES", var);
                        }
                        else
                        {
                            // On the driven side a zero reactor pressure drop is erased once the
                            // product pressure is chosen, as the flash and valve getters do.
                            if (react.PressureDrop.Value == 0)
                                react.PressureDrop.Erase();
                        }
                    }
                    _ImpKey = strm.name + "_PRES";
                    break;
                }
                case "DP":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                    {
                        var = impVarColl[UID + "_DP"];
                        _ImpVarExist = true;
                    }
                    else
                    {
                        var = react.PressureDrop;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DP", var);
                        }
                    }
                    _ImpKey = UID + "_DP";                    
                    break;
                }
                case "TEMP":
                {
                    strm = GetProcessStream(((string[])(react.AttachedProducts.Names))[0]);
                    
                    if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                    {
                        var = impVarColl[UID + "_TEMP"];
                        _ImpVarExist = true;
                    }
                    else if (strm != null)
                    {
                        var = strm.Temperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_TEMP", var);
                        }
                    }
                    _ImpKey = UID + "_TEMP";
                    break;
                }
                case "DUTY":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                    {
                        var = impVarColl[UID + "_DUTY"];
                        _ImpVarExist = true;
                        _ImpKey = UID + "_DUTY";
                    }
                    else
                    {
                        var = react.HeatFlow;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DUTY", var);
                        }
                    }
                    
                    break;
                }
                case "CONV":                    
                    break;
                default:
                    break;
            }

            return var;
        }

        /// <summary>
        /// Conversion reactor quantities, laid out like the equilibrium reactor's: product pressure
        /// and temperature keyed by the first product's name, pressure drop and heat flow by the
        /// UID. STOI has no variable.
        /// </summary>
        private RealVariable GetConvReactorVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            ConversionReactor react = _Flowsheet.Operations["ConversionReactorOp"][UID] as ConversionReactor;
            if (react == null)
                return null;

            ProcessStream strm = null;
            switch (varType)
            {
                case "PRES":
                    {
                        strm = GetProcessStream(((string[])(react.AttachedProducts.Names))[0]);
                        if (_Import && impVarColl.Keys.Contains(strm.name + "_PRES"))
                        {
                            var = impVarColl[strm.name + "_PRES"];
                            _ImpVarExist = true;
                            _ImpKey = strm.name + "_PRES";
                        }
                        else if (strm != null)
                        {
                            var = strm.Pressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(strm.name + "_PRES", var);
                            }
                            else
                            {
                                if (react.PressureDrop.Value == 0)
                                    react.PressureDrop.Erase();
                            }
                        }
                        break;
                    }
                case "DP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                        {
                            var = impVarColl[UID + "_DP"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_DP";
                        }
                        else
                        {
                            var = react.PressureDrop;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DP", var);
                            }
                        }
                       
                        break;
                    }
                case "TEMP":
                    {
                        strm = GetProcessStream(((string[])(react.AttachedProducts.Names))[0]);

                        if (_Import && impVarColl.Keys.Contains(strm.name + "_TEMP"))
                        {
                            var = impVarColl[strm.name + "_TEMP"];
                            _ImpVarExist = true;
                            _ImpKey = strm.name + "_TEMP";
                        }
                        else if (strm != null)
                        {
                            var = strm.Temperature;
                            if (_Import == true)
                            {
                                impVarColl.Add(strm.name + "_TEMP", var);
                            }
                        }
                        break;
                    }
                case "DUTY":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                        {
                            var = impVarColl[UID + "_DUTY"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_DUTY";
                        }
                        else
                        {
                            var = react.HeatFlow;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DUTY", var);
                            }
                        }                       
                        break;
                    }
                case "STOI":
                    break;
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Gibbs reactor quantities: product temperature and pressure keyed by the first product's
        /// name, duty and pressure drop by the UID; a driven product pressure erases a zero reactor
        /// drop.
        /// </summary>
        private RealVariable GetGibbsReactorVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            GibbsReactor react = _Flowsheet.Operations["GibbsReactorOp"][UID] as GibbsReactor;
            if (react == null)
                return null;

            ProcessStream strm = null;
            switch (varType)
            {
                case "TEMP":
                    {
                        strm = GetProcessStream(((string[])(react.AttachedProducts.Names))[0]);
                        if (_Import && impVarColl.Keys.Contains(strm.name + "_TEMP"))
                        {
                            var = impVarColl[strm.name + "_TEMP"];
                            _ImpVarExist = true;
                            _ImpKey = strm.name + "_TEMP";
                        }
                        else if (strm != null)
                        {
                            var = strm.Temperature;
                            if (_Import == true)
                            {
                                impVarColl.Add(strm.name + "_TEMP", var);
                            }
                        }
                        break;
                    }
                case "PRES":
                    {
                        strm = GetProcessStream(((string[])(react.AttachedProducts.Names))[0]);
                        if (_Import && impVarColl.Keys.Contains(strm.name + "_PRES"))
                        {
                            var = impVarColl[strm.name + "_PRES"];
                            _ImpVarExist = true;
                            _ImpKey = strm.name + "_PRES";
                        }
                        else if (strm != null)
                        {
                            var = strm.Pressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(strm.name + "_PRES", var);
                            }
                            else
                            {
                                if (react.PressureDrop.Value == 0)
                                    react.PressureDrop.Erase();
                            }
                        }
                        break;
                    }
                case "DUTY":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                        {
                            var = impVarColl[UID + "_DUTY"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_DUTY";
                        }
                        else
                        {
                            var = react.HeatFlow;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DUTY", var);
                            }
                        }
                        break;
                    }
                case "DP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                        {
                            var = impVarColl[UID + "_DP"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_DP";
                        }
                        else
                        {
                            var = react.PressureDrop;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DP", var);
                            }
                        }

                        break;
                    }
                default:
                    break;
            }
            return var;
        }

        /// <summary>
        /// Plug flow reactor quantities: tube diameter and length, pressure drop, heat flow, user
        /// heat transfer coefficient, and the product stream's pressure and temperature, all keyed
        /// by the reactor UID.
        /// </summary>
        private RealVariable GetPFRVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            PFReactor pfr = _Flowsheet.Operations["PFReactorOp"][UID] as PFReactor;
            if (pfr == null)
                return null;

            switch (varType)
            {
                case "DIAM":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DIAM"))
                        {
                            var = impVarColl[UID + "_DIAM"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_DIAM";
                        }
                        else
                        {
                            var = pfr.TubeDiameter;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DIAM", var);
                            }
                        }
                        
                        break;
                    }
                case "DP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                        {
                            var = impVarColl[UID + "_DP"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_DP";
                        }
                        else
                        {
                            var = pfr.PressureDrop;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DP", var);
                            }
                        }
                        
                        break;
                    }
                case "DUTY":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                        {
                            var = impVarColl[UID + "_DUTY"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_DUTY";
                        }
                        else
                        {
                            var = pfr.HeatFlow;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_DUTY", var);
                            }
                        }
                        
                        break;
                    }
                case "LENG":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_LENG"))
                        {
                            var = impVarColl[UID + "_LENG"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_LENG";
                        }
                        else
                        {
                            var = pfr.TubeLength;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_LENG", var);
                            }
                        }
                        break;
                    }
                case "PRES":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_PRES"))
                        {
                            var = impVarColl[UID + "_PRES"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_PRES";
                        }
                        else
                        {
                            var = pfr.Product.Pressure;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_PRES", var);
                            }
                            else
                            {
                                if (pfr.PressureDrop.Value == 0)
                                    pfr.PressureDrop.Erase();
                            }
                        }
                        break;
                    }
                case "TEMP":
                    {
                        if (_Import && impVarColl.Keys.Contains(UID + "_TEMP"))
                        {
                            var = impVarColl[UID + "_TEMP"];
                            _ImpVarExist = true;
                            _ImpKey = UID + "_TEMP";
                        }
                        else
                        {
                            var = pfr.Product.Temperature;
                            if (_Import == true)
                            {
                                impVarColl.Add(UID + "_TEMP", var);
                            }
                        }
                        break;
                    }
                case "U":
                {
                    if (_Import && impVarColl.Keys.Contains(UID + "_U"))
                    {
                        var = impVarColl[UID + "_U"];
                        _ImpVarExist = true;
                        _ImpKey = UID + "_U";
                    }
                    else
                    {
                        var = pfr.UserHeatTransCoef;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_U", var);
                        }
                    }
                    break;
                }
                // These codes are recognised but have no variable, so they return null and a
                // define using one of them is not converted.
                case "TIN": break;
                case "TOUT": break;
                case "PEXP": break;
                case "ACTI": break;
                case "CONV": break;
                case "RDAT": break;
                default:
                    break;
            }

            return var;
        }

        /// <summary>
        /// Kinetic reactor quantities: product temperature and pressure keyed by the first
        /// product's name, pressure drop, heat flow and volume keyed by the UID. The set-point and
        /// catalyst codes at the end have no variable.
        /// </summary>
        private RealVariable GetCSTRVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            KineticReactor cstr = _Flowsheet.Operations["KineticReactorOp"][UID] as KineticReactor;
            if (cstr == null)
                return null;

            ProcessStream strm = null;

            switch (varType)
            {
                case "TEMP":
                    strm = GetProcessStream(((string[])(cstr.AttachedProducts.Names))[0]);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_TEMP"))
                    {
                        var = impVarColl[strm.name + "_TEMP"];
                        _ImpVarExist = true;
                        _ImpKey = strm.name + "_TEMP";
                    }
                    else if (strm != null)
                    {
                        var = strm.Temperature;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_TEMP", var);
                        }
                    }
                    break;
                case "PRES":
                    strm = GetProcessStream(((string[])(cstr.AttachedProducts.Names))[0]);
                    if (_Import && impVarColl.Keys.Contains(strm.name + "_PRES"))
                    {
                        var = impVarColl[strm.name + "_PRES"];
                        _ImpVarExist = true;
                        _ImpKey = strm.name + "_PRES";
                    }
                    else if (strm != null)
                    {
                        var = strm.Pressure;
                        if (_Import == true)
                        {
                            impVarColl.Add(strm.name + "_PRES", var);
                        }
                        else
                        {
                            if (cstr.PressureDrop.Value == 0)
                                cstr.PressureDrop.Erase();
                        }
                    }
                    break;              
                case "DP":
                    if (_Import && impVarColl.Keys.Contains(UID + "_DP"))
                    {
                        var = impVarColl[UID + "_DP"];
                        _ImpVarExist = true;
                        _ImpKey = UID + "_DP";
                    }
                    else
                    {
                        var = cstr.PressureDrop;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DP", var);
                        }
                    }
                    break;              
                case "DUTY":
                    if (_Import && impVarColl.Keys.Contains(UID + "_DUTY"))
                    {
                        var = impVarColl[UID + "_DUTY"];
                        _ImpVarExist = true;
                        _ImpKey = UID + "_DUTY";
                    }
                    else
                    {
                        var = cstr.HeatFlow;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_DUTY", var);
                        }
                    }
                    break;                
                case "VOLU":
                    if (_Import && impVarColl.Keys.Contains(UID + "_VOLU"))
                    {
                        var = impVarColl[UID + "_VOLU"];
                        _ImpVarExist = true;
                        _ImpKey = UID + "_VOLU";
                    }
                    else
                    {
                        var = cstr.Volume;
                        if (_Import == true)
                        {
                            impVarColl.Add(UID + "_VOLU", var);
                        }
                    }
                    break;
                case "TMAX": break; //TEMPERATURE MAXIMUM SET POINT VARIABLE
                case "TMIN": break; //TEMPERATURE MINIMUM SET POINT VARIABLE
                case "VMAX": break; //VELOCITY MAXIMUM IN SET POINT VARIABLE
                case "RDAT": break; //COMPOSITE CATALYST LOADING
                default:
                    break;
            }

            return var;
        }

        /// <summary>
        /// Component splitter quantities, read without the cache. varType keeps its brackets here,
        /// since the lookup methods pass STCA names other than DUTY whole. The code is cut to four
        /// letters and the location to its text before a comma; 1 or OVHD means the first overhead
        /// stream, 2 or BTMS the first bottoms stream, 3 or PROD returns null. The stream names
        /// come from _Data, the driven unit's data.
        /// </summary>
        private RealVariable GetComponentsplitterVarGeneral(string UID, string varType)
        {
            RealVariable var = null;
            FractOp spliter = _Flowsheet.Operations["FractOpObject"][UID] as FractOp;
            if (spliter == null)
                return null;

            ProcessStream strm = null;
            string sType = varType;
            string location = string.Empty;
            if (varType.Contains("("))
            {
                sType = varType.Substring(0, varType.IndexOf("("));
                // If GetParentheses returns "OVHD,KPA" for "PRES(OVHD,KPA)", the location becomes
                // "OVHD" and the first overhead stream's pressure is returned.
                location = ParseUtilty.GetParentheses(varType);
            }
            if (sType.Length > 4)
                sType = sType.Substring(0, 4);
            if (location.Contains(","))
                location = location.Substring(0, location.IndexOf(","));
            // Without a location only DUTY goes on; DUTY reads the heat flow of the splitter's
            // first energy inlet.
            if (string.IsNullOrEmpty(location) && !sType.ToUpper().Trim().StartsWith("DUTY"))
                return null;
            if (location == "3" || location.ToUpper().Trim().StartsWith("PROD"))
                return null;
            else if (location == "2" || location.ToUpper().Trim().StartsWith("BTMS"))
                location = (_Data as HySysDataTrans.HYSYSComponentSplitter).BTMStreams[0];
            else if (location == "1" || location.ToUpper().Trim().StartsWith("OVHD"))
                location = (_Data as HySysDataTrans.HYSYSComponentSplitter).OVHDStreams[0];

            switch (sType)
            {
                case "TEMP":
                    strm = GetProcessStream(location);
                    if (strm != null)
                        var = strm.Temperature;
                    break;
                case "PRES":
                    strm = GetProcessStream(location);
                    if (strm != null)
                        var = strm.Pressure;
                    break;
                case "DUTY":                        
                    var = (spliter.EnergyInlets[0] as ProcessStream).HeatFlow;
                    break;
                case "FBTM"://BOTTOM FRACTION 
                    break;
                case "XOVH":
                    break;
                case "XBTM":
                    break;
                default:
                    break;
            }

            return var;
        }

        /// <summary>
        /// Finds the driven variable and a cell to export it from. When GetExportvariable finds a
        /// variable, a new cell name is taken. When it finds none but raised _AddSpecialVar, an
        /// approach code exports a stream temperature (hot-side outlet for HOCI and HOCO, cold-side
        /// outlet for HICO) or a column spec path exports the variable found there. Otherwise an
        /// empty name tells AddPropertyDefineInSpreadsheet to stop.
        /// </summary>
        private string GetExportCell(ref RealVariable expVar, string flowbasis)
        {
            string CName = string.Empty;

            expVar = GetExportvariable(_MainUID, _MainType, _Def.MainProperty, flowbasis);
            if (expVar == null)
            {
                if (_AddSpecialVar)
                {
                    if (_Def.MainProperty.ToUpper().Trim().StartsWith("HOCI"))
                    {
                        CName = GetSpreadsheetCellName();
                        string sStrmID = (_Data as HySysDataTrans.HYSYSHeatExchanger).HotSideOutletStreams[0];
                        expVar = GetStreamVarGeneral(sStrmID, "TEMP", "");
                    }
                    else if (_Def.MainProperty.ToUpper().Trim().StartsWith("HOCO"))
                    {
                        CName = GetSpreadsheetCellName();
                        string sStrmID = (_Data as HySysDataTrans.HYSYSHeatExchanger).HotSideOutletStreams[0];
                        expVar = GetStreamVarGeneral(sStrmID, "TEMP", "");
                    }
                    else if (_Def.MainProperty.ToUpper().Trim().StartsWith("HICO"))
                    {
                        CName = GetSpreadsheetCellName();
                        string sStrmID = (_Data as HySysDataTrans.HYSYSHeatExchanger).ColdSideOutletStreams[0];
                        expVar = GetStreamVarGeneral(sStrmID, "TEMP", "");
                    }
                    else if (!string.IsNullOrEmpty(_Def.sColumnSpecName))
                    {
                        CName = GetSpreadsheetCellName();
                        ColumnOp tower = _Flowsheet.Operations["ColumnOp"][_MainUID] as ColumnOp;
                        BackDoor BDTower = tower as BackDoor;                        
                        expVar = BDTower.get_BackDoorVariable(_Def.sColumnSpecName).Variable as RealVariable;
                    }
                    else
                        return string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                CName = GetSpreadsheetCellName();
            }
            return CName;
        }

        /// <summary>
        /// Resolves one reference property to a HYSYS variable with _Import raised, so getters
        /// reuse and fill impVarColl. Returns null when the source type or property is not handled,
        /// and also when a stream rate covers a component range, after raising _AddSpecialVar for
        /// GetImportCells. bFirst picks the first or second reference's component range.
        /// </summary>
        private RealVariable GetImportVariable(string UID, string sourceType, string varName, string flowbasis, bool bFirst)
        {
            _Import = true;
            RealVariable var = null;
            // Name normalising: a column DUTY and any component splitter property other than DUTY
            // are passed whole, because their getters read the brackets. Other names are passed
            // whole when they contain "=" or ","; otherwise they are cut at "(" and to four
            // letters, so "TEMP(C)" becomes "TEMP" and "PRESSURE" becomes "PRES".
            if (sourceType.ToUpper().Trim().StartsWith("COLU") && varName.ToUpper().Trim().StartsWith("DUTY"))
            {
                // keep value
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STCA") && !varName.ToUpper().Trim().StartsWith("DUTY"))
            {
                // keep value
            }
            else
            {
                if (!varName.Contains("=") && !varName.Contains(",")) // keep value
                {
                    if (varName.Contains("("))
                    {
                        varName = varName.Substring(0, varName.IndexOf('('));
                    }
                    if (varName.Length > 4)
                        varName = varName.Substring(0, 4);
                }
            }

            // The type codes here are the reference's, which may differ from the driven side's:
            // streams match STRE or STRM and exchangers HXRI or HX.
            if (sourceType.ToUpper().Trim().StartsWith("FLAS"))
            {
                if (varName.ToUpper().Trim().StartsWith("PRES"))
                {
                    var = GetFlashPressureVar(UID);
                }
                else if (varName.ToUpper().Trim().StartsWith("TEMP"))
                {
                    var = GetFlashTempVar(UID);
                }
                else if (varName.ToUpper().Trim().StartsWith("DP"))
                {
                    var = GetFlashDPVar(UID);
                }
                else if (varName.ToUpper().Trim().StartsWith("DUTY"))
                {
                    var = GetFlashDutyVar(UID);
                }
            }
            else if (sourceType.ToUpper().Trim().StartsWith("MIXE"))
            {
                var = GetMixerVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STRE") || sourceType.ToUpper().Trim().StartsWith("STRM"))
            {
                if (varName.StartsWith("RATE"))
                {
                    // A component start of 0 means the whole stream's rate; any other start means
                    // a range, which GetImportCells expands into one cell per component.
                    if (bFirst)
                    {
                        if (_Def.FirstRefCStartComp == 0)
                            var = GetStreamVarGeneral(UID, varName.ToUpper().Trim(), flowbasis);
                        else
                        {
                            _AddSpecialVar = true;
                            return null;
                        }
                    }
                    else
                    {
                        if (_Def.SecondRefCStartComp == 0)
                            var = GetStreamVarGeneral(UID, varName.ToUpper().Trim(), flowbasis);
                        else
                        {
                            _AddSpecialVar = true;
                            return null;
                        }
                    }

                }
                else
                {
                    var = GetStreamVarGeneral(UID, varName.ToUpper().Trim(), flowbasis);
                }
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PUMP"))
            {
                var = GetPumpVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("COLU"))
            {
                // The column getter reads _Def.TrayNumber for TEMP and PRES, so the tray number of
                // the define applies to the reference column.
                var = GetColumnVarGeneral(UID, varName.ToUpper().Trim(), flowbasis, true);
            }
                else if (sourceType.ToUpper().Trim().StartsWith("PIPE"))
                {
                    var = GetPipeVarGeneral(UID, varName.ToUpper().Trim());
                }
                else if (sourceType.ToUpper().Trim().StartsWith("LNG"))
                {
                    var = GetLNGVarGeneral(UID, varName.ToUpper().Trim());
                }
                else if (sourceType.ToUpper().Trim().StartsWith("HXRI"))
                {
                    // Reached before the HX branch, since "HXRI" would also match the "HX" prefix.
                    var = GetHXRIGVarGeneral(UID, varName.ToUpper().Trim());
                }
                else if (sourceType.ToUpper().Trim().StartsWith("HX"))
                {
                    var = GetHXVarGeneral(UID, varName.ToUpper().Trim());
                }
            else if (sourceType.ToUpper().Trim().StartsWith("VALV"))
            {
                var = GetValveVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("SPLI"))
            {
                var = GetSplitterVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("COMP"))
            {
                var = GetCompressorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("EXPA"))
            {
                var = GetExpanderVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("EQUR"))
            {
                var = GetEquilReactorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("CONR"))
            {
                var = GetConvReactorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("GIBB"))
            {
                var = GetGibbsReactorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PLUG"))
            {
                var = GetPFRVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("CSTR"))
            {
                var = GetCSTRVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STCA"))
            {
                // The component splitter getter still reads _Data for stream names, so the stream
                // names come from the driven unit's data.
                var = GetComponentsplitterVarGeneral(UID, varName.ToUpper().Trim());
            }
            // _Import is lowered on the normal return; GetImportCells lowers it again at its end.
            _Import = false;
            return var;
        }

        /// <summary>
        /// Resolves the driven property with _Import lowered, so caches are neither read nor filled
        /// and getters may erase zero pressure drops. The name is normalised as in
        /// GetImportVariable. The codes are the driven unit's, set by the constructor: EXCH, HEAT
        /// and COOL go to their own getters, and streams match STRE only.
        /// </summary>
        private RealVariable GetExportvariable(string UID, string sourceType, string varName, string flowbasis)
        {
            _Import = false;
            RealVariable var = null;
            if (sourceType.ToUpper().Trim().StartsWith("COLU") && varName.ToUpper().Trim().StartsWith("DUTY"))
            {
                // keep value
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STCA") && !varName.ToUpper().Trim().StartsWith("DUTY"))
            {
                // keep value
            }
            else
            {
                if (!varName.Contains("=") && !varName.Contains(",")) // keep value
                {
                    if (varName.Contains("("))
                    {
                        varName = varName.Substring(0, varName.IndexOf('('));
                    }
                    if (varName.Length > 4)
                        varName = varName.Substring(0, 4);
                }
            }

            if (sourceType.ToUpper().Trim().StartsWith("FLAS"))
            {
                if (varName.ToUpper().Trim().StartsWith("TEMP"))
                {
                    var = GetFlashTempVar(UID);
                }
                else if (varName.ToUpper().Trim().StartsWith("PRES"))
                {
                    var = GetFlashPressureVar(UID);
                }
                else if (varName.ToUpper().Trim().StartsWith("DP"))
                {
                    var = GetFlashDPVar(UID);
                }
                else if (varName.ToUpper().Trim().StartsWith("DUTY"))
                {
                    var = GetFlashDutyVar(UID);
                }
            }
            else if (sourceType.ToUpper().Trim().StartsWith("MIXE"))
            {
                var = GetMixerVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STRE"))
            {
                // A driven stream is read without the component-range check the import side makes.
                var = GetStreamVarGeneral(UID, varName.ToUpper().Trim(), flowbasis);
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PUMP"))
            {
                var = GetPumpVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("COLU"))
            {
                var = GetColumnVarGeneral(UID, varName.ToUpper().Trim(), flowbasis, false);
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PIPE"))
            {
                var = GetPipeVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("LNG"))
            {
                var = GetLNGVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("EXCH"))
            {
                var = GetTwoSideHeatExchangerVar(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("HEAT"))
            {
                var = GetHeaterVar(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("COOL"))
            {
                var = GetCoolerVar(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("VALV"))
            {
                var = GetValveVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("SPLI"))
            {
                var = GetSplitterVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("COMP"))
            {
                var = GetCompressorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("EXPA"))
            {
                var = GetExpanderVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("EQUR"))
            {
                var = GetEquilReactorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("CONR"))
            {
                var = GetConvReactorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("GIBB"))
            {
                var = GetGibbsReactorVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PLUG"))
            {
                var = GetPFRVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("CSTR"))
            {
                var = GetCSTRVarGeneral(UID, varName.ToUpper().Trim());
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STCA"))
            {
                var = GetComponentsplitterVarGeneral(UID, varName.ToUpper().Trim());
            }

            return var;
        }

        /// <summary>
        /// Returns the backdoor of the unit with the UID, searched in the order GetFlashVarGeneral
        /// uses: separators, then any heat exchanger entry, looked up in the heater collection,
        /// then valves. Null when nothing matches.
        /// </summary>
        private Aspentech.HYSYS.BackDoor GetFlashBD(string UID)
        {
            Aspentech.HYSYS.BackDoor flashBD = null;

            foreach (HySysDataTrans.HYSYSSeparator FlashData in _HyTree._PFDObject.HysysSeparators)
            {
                if (FlashData.UID == UID)
                {
                    Separator flash = null;
                    if (FlashData.SeparatorType == HySysDataTrans.HYSYSSeparatorType.TwoPhase)
                    {
                        flash = _Flowsheet.Operations["FlashTankObject"][UID] as Separator;
                    }
                    else if (FlashData.SeparatorType == HySysDataTrans.HYSYSSeparatorType.ThreePhase)
                    {
                        flash = _Flowsheet.Operations["Sep3OpObject"][UID] as Separator;
                    }
                    flashBD = flash as Aspentech.HYSYS.BackDoor;
                    return flashBD;
                }
            }

            foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
            {
                if (hx.UID == UID)
                {
                    HeaterOp HXData = _Flowsheet.Operations["HeaterOpObject"][UID] as HeaterOp;
                    flashBD = HXData as Aspentech.HYSYS.BackDoor;
                    return flashBD;
                }
            }

            foreach (HySysDataTrans.HYSYSValve valve in _HyTree._PFDObject.HYSYSValves)
            {
                if (valve.UID == UID)
                {
                    Valve v = _Flowsheet.Operations["ValveOpObject"][UID] as Valve;
                    flashBD = v as Aspentech.HYSYS.BackDoor;
                    return flashBD;
                }
            }
            return flashBD;
        }

        /// <summary>
        /// Backdoor of a cooler, heater or two-sided exchanger, chosen by the parsed exchanger
        /// type; null for another type or an unknown UID.
        /// </summary>
        private Aspentech.HYSYS.BackDoor GetHXBD(string UID)
        {
            BackDoor HXRef = null;
            foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
            {
                if (hx.UID == UID)
                {
                    if (hx.ExchangerType == HySysDataTrans.HysysHeatExchangerType.Cooler)
                    {
                        CoolerOp cooler = _Flowsheet.Operations["CoolerOpObject"][UID] as CoolerOp;
                        HXRef = cooler as Aspentech.HYSYS.BackDoor;
                        break;
                    }
                    else if (hx.ExchangerType == HySysDataTrans.HysysHeatExchangerType.Heater)
                    {
                        HeaterOp heater = _Flowsheet.Operations["HeaterOpObject"][UID] as HeaterOp;
                        HXRef = heater as Aspentech.HYSYS.BackDoor;
                        break;
                    }
                    else if (hx.ExchangerType == HySysDataTrans.HysysHeatExchangerType.TwoSide)
                    {
                        HeatExchanger HXRIG = _Flowsheet.Operations["HeatExOpObject"][UID] as HeatExchanger;
                        HXRef = HXRIG as Aspentech.HYSYS.BackDoor;
                        break;
                    }
                }
            }
            return HXRef;
        }

        /// <summary>
        /// Puts a valve after the mixer so the mixer's outlet pressure can be driven. A new stream
        /// is attached to the mixer and to the valve, and the mixer's original outlet stream to the
        /// valve, so FindValveNextToMixer later reaches the valve through the mixer's first
        /// product. OutletValveAdded is set before the define is added, because the mixer getters
        /// return null until it is true.
        /// </summary>
        private void AddValveToCorrectMixerOutPressure(double mulitiVal, string defProp, string operName)
        {
            BackDoor mix = (_Flowsheet.Operations["MixerOpObject"][_MainUID] as MixerOp) as BackDoor;
            string name = Common.NameHelper.CreateName(true);
            BackDoor strm1 = GetProcessStream(name) as BackDoor;
            BackDoor valve = (_Flowsheet.Operations["ValveOpObject"].Add("V_" + _MainUID, "ValveOpObject") as Valve) as BackDoor;

            mix.SendAttachObject(":Stream.500", strm1);
            valve.SendAttachObject(":MaterialStream.500", strm1);
            strm1 = GetProcessStream(_Data.OutletStreams[0].Trim()) as BackDoor;
            valve.SendAttachObject(":MaterialStream.501", strm1);
            (_Data as HySysDataTrans.HYSYSMixer).OutletValveAdded = true;

            AddPropertyDefineInSpreadsheet(mulitiVal, defProp, operName, "");
        }

        /// <summary>
        /// Mirror of the mixer case on the splitter's inlet: a new stream is attached to the
        /// splitter and the valve, the splitter's original inlet stream to the valve, and
        /// InletValveAdded is set so FindValveBeforeSplitter and GetSplitterVarGeneral can reach
        /// the valve before the define is added.
        /// </summary>
        private void AddValveToCorrectSplitterOutPressure(double mulitiVal, string defProp, string operName)
        {
            BackDoor split = (_Flowsheet.Operations["TeeOpObject"][_MainUID] as TeeOp) as BackDoor;
            string name = Common.NameHelper.CreateName(true);
            BackDoor strm1 = GetProcessStream(name) as BackDoor;
            BackDoor valve = (_Flowsheet.Operations["ValveOpObject"].Add("V_" + _MainUID, "ValveOpObject") as Valve) as BackDoor;

            split.SendAttachObject(":MaterialStream.500", strm1);
            valve.SendAttachObject(":MaterialStream.501", strm1);
            strm1 = GetProcessStream(_Data.InletStreams[0].Trim()) as BackDoor;
            valve.SendAttachObject(":MaterialStream.500", strm1);
            (_Data as HySysDataTrans.HYSYSSplitter).InletValveAdded = true;
            
            AddPropertyDefineInSpreadsheet(mulitiVal, defProp, operName, "");
        }

        /// <summary>
        /// Tells whether the first reference names an exchanger handled like a heater or cooler: a
        /// FLAS reference whose UID is in the heat exchanger list (the flash getters read heaters
        /// too), or an HX reference to an exchanger that is not two-sided. Example: a cooler target
        /// referring to heater E3 through HX gives true; a two-sided exchanger gives false.
        /// </summary>
        private bool bSameHYSYSExchanger()
        {
            bool bSame = false;
            if (_Def.FirstRefType.ToUpper().Trim().StartsWith("FLAS"))
            {
                foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
                {
                    if (hx.UID == _Def.FirstRefID)
                    {
                        bSame = true;
                        break;
                    }
                }
            }
            else if (_Def.FirstRefType.ToUpper().Trim().StartsWith("HX"))
            {
                foreach (HySysDataTrans.HYSYSHeatExchanger hx in _HyTree._PFDObject.HYSYSHeatExchanges)
                {
                    if (hx.UID == _Def.FirstRefID)
                    {
                        if (hx.ExchangerType != HySysDataTrans.HysysHeatExchangerType.TwoSide)
                            bSame = true;
                        break;
                    }
                }
            }
            return bSame;
        }

        /// <summary>
        /// Decides whether a define is done with a Set operation instead of cells. Column top
        /// pressure, multi-segment pipes and defines with both a second reference ID and property
        /// always use cells. Otherwise a Set is used when the source is of the same kind: the same
        /// type code (both separators for FLAS), a stream for a mixer target, a valve reached
        /// through FLAS for a valve target, each with no second reference ID, or a heater-like
        /// exchanger for a heater or cooler target.
        /// </summary>
        private bool bUseSet(string defProp)
        {
            if (_MainType.StartsWith("COL") && defProp.StartsWith("PTOP"))
                return false;
            if (_MainType.StartsWith("PIPE") && (_Data as HySysDataTrans.HYSYSPipe).SEGMENTSCOUNT > 1)
                return false;
            if (!string.IsNullOrEmpty(_Def.SecondRefID) && !string.IsNullOrEmpty(_Def.SecondRefProperty))
                return false;
            bool bNeed = false;
            bool bSameTypeSource = false;
            // Example: pump P2 following pump P1's pressure plus 50, with no second reference ID,
            // matches here as "PUMP" and is done with a Set whose offset is 50 in the reference's
            // unit.
            if (_Def.FirstRefType.ToUpper().Trim() == _MainType)
            {
                if (_MainType == "FLAS")
                {
                    bool bMainTank = false;
                    bool bSourceTank = false;
                    foreach (HySysDataTrans.HYSYSSeparator flash in _HyTree._PFDObject.HysysSeparators)
                    {
                        if (flash.UID == _MainUID)
                        {
                            bMainTank = true;
                        }
                        else if (flash.UID == _Def.FirstRefID)
                        {
                            bSourceTank = true;
                        }
                    }
                    if (bMainTank && bSourceTank)
                        bSameTypeSource = true;
                }
                else
                    bSameTypeSource = true;
            }
            else
            {
                switch (_MainType)
                {
                    case "MIXE":
                        if (_Def.FirstRefType.ToUpper().Trim().StartsWith("STRE"))
                        {
                            bSameTypeSource = true;
                        }
                        break;
                    case "COOL":
                        bNeed = bSameHYSYSExchanger();
                        break;
                    case "HEAT":
                        bNeed = bSameHYSYSExchanger();
                        break;
                    case "VALV":
                        if (_Def.FirstRefType.ToUpper().Trim().StartsWith("FLAS"))
                        {
                            foreach (HySysDataTrans.HYSYSValve valve in _HyTree._PFDObject.HYSYSValves)
                            {
                                if (valve.UID == _Def.FirstRefID)
                                {
                                    bSameTypeSource = true;
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            if (bSameTypeSource && string.IsNullOrEmpty(_Def.SecondRefID))
                bNeed = true;

            return bNeed;
        }

        /// <summary>
        /// Builds one define. When bUseSet approves, a Set operation is made and nothing else.
        /// Otherwise cells are gathered for the first reference and, with a second reference ID,
        /// for it too; then the export cell is taken and its formula written: an optional approach
        /// lead term, the first reference's terms, then the operator with the second reference's
        /// terms or the constant. Column top pressure and multi-segment pipes get extra cells. Any
        /// empty step returns with bConverted still false.
        /// </summary>
        private void AddPropertyDefineInSpreadsheet(double mulitiVal, string defProp, string operName, string flowbasis)
        {
            if (bUseSet(defProp))
            {
                HandlePropRefToSameObjWithSet(mulitiVal, defProp, flowbasis);
                return;
            }
            Dictionary<string, RealVariable> impCells = new Dictionary<string, RealVariable>();
            Dictionary<string, RealVariable> impSeconds = new Dictionary<string, RealVariable>();
            // Import cells come first, so InitializeSpreadsheet inside GetImportCells has created
            // the spreadsheet before GetExportCell takes a name, and the reference cells get the
            // lower names: one reference cell and the export cell become A1 and A2.
            impCells = GetImportCells(_Def.FirstRefID, _Def.FirstRefType, _Def.FirstRefProperty, flowbasis, true);
            if (_AddSpecialVar == true)
            {
                _AddSpecialVar = false;                
            }

            if (impCells == null || impCells.Count == 0)
                return;

            // Without a second reference ID, SecondRefProperty holds a constant, used near the
            // end.
            if (!string.IsNullOrEmpty(_Def.SecondRefID))
            {
                impSeconds = GetImportCells(_Def.SecondRefID, _Def.SecondRefType, _Def.SecondRefProperty, flowbasis, false);
                if (_AddSpecialVar == true)
                {
                    _AddSpecialVar = false;                    
                }
                if (impSeconds == null || impSeconds.Count == 0)
                {
                    return;
                }
            }

            RealVariable expVar = null;
            string expCell = GetExportCell(ref expVar, flowbasis);
            if (_AddSpecialVar == true)
            {
                _AddSpecialVar = false;
            }
            if (string.IsNullOrEmpty(expCell))
                return;

            // expVar may be null with a cell name, for example when a fallback stream is not
            // found; the formula is still written but no variable is exported.
            SpreadsheetCell expCN = _GlobalDefine.get_Cell(expCell, "");
            if (expVar != null)
                expCN.ExportedVariable = expVar;

            bool bFirst = true;
            bool bPare = false;
            // Approach-temperature targets start the formula with an imported feed or product
            // temperature of this exchanger, joined to the bracketed reference terms by
            // sApproachOp. Example: "=A3+(A1-A2)", where A3 holds that temperature. A hot inlet to
            // cold outlet approach is taken off the hot inlet temperature: "=A3-(A1-A2)".
            string sApproachOp = string.Empty;
            if (_Def.MainProperty.ToUpper().Trim().StartsWith("HOCI"))
            {
                string inPath = string.Empty;
                HeatExchanger HX = _Flowsheet.Operations["HeatExOpObject"][_MainUID] as HeatExchanger;
                // The cell is recorded under the imported stream's temperature key, as
                // GetImportCells records the streams of a reference approach, so both reuse it.
                _ImpKey = HX.TubeSideFeed.name + "_TEMP";
                // If another define already imported this stream's temperature its cell is reused;
                // otherwise a new cell is taken and recorded in both caches, so GetImportCells'
                // approach forms find the same cell later.
                if (impCellCol.Keys.Contains(_ImpKey))
                    inPath = impCellCol[_ImpKey];
                else
                {
                    inPath = GetSpreadsheetCellName();
                    impCellCol.Add(_ImpKey, inPath);
                    impVarColl[_ImpKey] = HX.TubeSideFeed.Temperature;
                }
                SpreadsheetCell inCN = _GlobalDefine.get_Cell(inPath, "");
                inCN.ImportedVariable = HX.TubeSideFeed.Temperature;
                expCN.CellText = "=" + inPath;
                sApproachOp = "+";
            }
            else if (_Def.MainProperty.ToUpper().Trim().StartsWith("HOCO"))
            {
                string inPath = string.Empty;
                HeatExchanger HX = _Flowsheet.Operations["HeatExOpObject"][_MainUID] as HeatExchanger;
                _ImpKey = HX.TubeSideProduct.name + "_TEMP";
                if (impCellCol.Keys.Contains(_ImpKey))
                    inPath = impCellCol[_ImpKey];
                else
                {
                    inPath = GetSpreadsheetCellName();
                    impCellCol.Add(_ImpKey, inPath);
                    impVarColl[_ImpKey] = HX.TubeSideProduct.Temperature;
                }
                SpreadsheetCell inCN = _GlobalDefine.get_Cell(inPath, "");
                inCN.ImportedVariable = HX.TubeSideProduct.Temperature;
                expCN.CellText = "=" + inPath;
                sApproachOp = "+";
            }
            else if (_Def.MainProperty.ToUpper().Trim().StartsWith("HICO"))
            {
                string inPath = string.Empty;
                HeatExchanger HX = _Flowsheet.Operations["HeatExOpObject"][_MainUID] as HeatExchanger;
                _ImpKey = HX.ShellSideFeed.name + "_TEMP";
                if (impCellCol.Keys.Contains(_ImpKey))
                    inPath = impCellCol[_ImpKey];
                else
                {
                    inPath = GetSpreadsheetCellName();
                    impCellCol.Add(_ImpKey, inPath);
                    impVarColl[_ImpKey] = HX.ShellSideFeed.Temperature;
                }
                SpreadsheetCell inCN = _GlobalDefine.get_Cell(inPath, "");
                inCN.ImportedVariable = HX.ShellSideFeed.Temperature;
                expCN.CellText = "=" + inPath;
                sApproachOp = "-";
            }
            else
            {
                // Without an approach lead term the formula starts bare, as "=" followed by the
                // reference terms.
                expCN.CellText = "=";
            }
            bPare = false;
            // Parentheses are added only when a side has several terms, or after an approach
            // temperature. Example: first {A1, M_A2} and second {A3} with "/" gives "=(A1-A2)/A3".
            if (impCells.Count > 1 || !string.IsNullOrEmpty(sApproachOp))
                bPare = true;
            if(bPare)
                expCN.CellText += sApproachOp + "(";
            foreach (string key in impCells.Keys)
            {
                // A key starting with "M_" marks a term to subtract. The prefix is stripped to get
                // the real cell name, so "M_A2" imports into A2 and is written as "-A2".
                SpreadsheetCell inCN = _GlobalDefine.get_Cell(key.StartsWith("M_") ? key.Remove(0, 2) : key, "");
                // A cell whose variable is null is still named in the formula but gets no import
                // link.
                if (impCells[key] != null)
                    inCN.ImportedVariable = impCells[key];
                // The first plain term gets no sign, each later plain term gets "+", and a marked
                // term always gets "-", even when first. So the column difference cells {M_A1, A2}
                // read "(-A1+A2)".
                if (key.StartsWith("M_"))
                    expCN.CellText += "-" + key.Remove(0, 2);
                else if(bFirst == false)
                    expCN.CellText += "+" + key;
                else
                    expCN.CellText += key;
                bFirst = false;
            }
            if(bPare)
                expCN.CellText += ")";
            // Second reference terms follow the operator: first {A1}, operator "*", second {A2}
            // gives "=A1*A2". They are bracketed only when there are several.
            if (impSeconds.Count > 0)
            {
                expCN.CellText += operName;
                if (impSeconds.Count > 1)
                    bPare = true;
                else
                    bPare = false;
                if(bPare)
                    expCN.CellText += "(";
                bFirst = true;
                foreach (string key in impSeconds.Keys)
                {
                    SpreadsheetCell inCN = _GlobalDefine.get_Cell(key.StartsWith("M_") ? key.Remove(0, 2) : key, "");
                    if (impSeconds[key] != null)
                        inCN.ImportedVariable = impSeconds[key];
                    if (key.StartsWith("M_"))
                        expCN.CellText += "-" + key.Remove(0, 2);
                    else if (bFirst == false)
                        expCN.CellText += "+" + key;
                    else
                        expCN.CellText += key;
                    bFirst = false;
                }
                if (bPare)
                    expCN.CellText += ")";
            } 
            else if(!string.IsNullOrEmpty(operName))
            {
                double dVal = System.Convert.ToDouble(_Def.SecondRefProperty);
                string sUnit = string.Empty;
                if (_Def.FirstRefProperty.Contains('('))
                {
                     sUnit = ParseUtilty.GetParentheses(_Def.FirstRefProperty);
                }
                if (sUnit.Contains(","))
                    sUnit = ParseUtilty.CutByComma(sUnit)[1];
                // mulitiVal is not used in the formula; only the Set path reads it.
                if (operName == "+" || operName == "-")
                {
                    DoubleValue DBVal = GetSpecValue(_Def.FirstRefProperty, dVal, sUnit, flowbasis);
                    expCN.CellText += operName + DBVal.Value.ToString();
                }
                else
                {
                    expCN.CellText += operName + dVal.ToString();
                }
            }

            // Driving a column's top pressure also drives its bottom stage through one more cell.
            if (_MainType.StartsWith("COL") && defProp.StartsWith("PTOP"))
            {
                HandleColumnPTOPDefineWithSpreadsheet(expCN.CellText, flowbasis);
            }
            // A pipe with several segments gets one more cell for each segment after the first,
            // carrying the same formula.
            if (_MainType.StartsWith("PIPE") && (_Data as HySysDataTrans.HYSYSPipe).SEGMENTSCOUNT > 1)
            {
                HandlePipeSpecialDefineWithSpreadsheet(defProp, expCN.CellText);
            }
            // The define is marked done only after every cell of its formula has been written.
            _Def.bConverted = true;
        }
        
        /// <summary>
        /// Collects spreadsheet cells for one reference as a map from cell name to imported
        /// variable, where an "M_" prefix marks a term to subtract. A single variable gets one new
        /// cell; a null with _AddSpecialVar set gets the multi-cell forms below; a null without the
        /// flag gives null. An empty map, also a failure for the caller, comes back when the flag
        /// is set but no form matches.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, RealVariable> GetImportCells(string UID, string sourceType, string varName, string flowbasis, bool bFirst)
        {
            _Import = true;
            System.Collections.Generic.Dictionary<string, RealVariable> columns = new System.Collections.Generic.Dictionary<string, RealVariable>();

            RealVariable var = GetImportVariable(UID, sourceType, varName, flowbasis, bFirst);
            if (var == null)
            {
                if (_AddSpecialVar)
                {
                    // The special forms create cells, so the spreadsheet must exist before any
                    // name is taken.
                    InitializeSpreadsheet();

                    if (sourceType.StartsWith("STR"))//we use this way to calculate Mass Flow and std liq volume flow for all the component
                    {
                        BackDoor stream = GetProcessStream(UID) as BackDoor;
                        if (varName.StartsWith("RATE"))
                        {
                            if (bFirst)
                            {
                                // One cell per component index from start to end inclusive, each
                                // importing that component's flow through a backdoor path on the
                                // stream; the plain keys make the formula their sum. Example:
                                // components 2 to 4 with A1 next free give cells A1, A2 and A3 and
                                // the terms "(A1+A2+A3)".
                                for (int index = _Def.FirstRefCStartComp; index <= _Def.FirstRefCEndComp; index++)
                                {
                                    string CName = string.Empty;
                                    CName = P2Objects.P2Component.GetHYSYSCompName(index);

                                    int _Index = index;
                                    RealVariable CompFlow = stream.get_BackDoorVariable(":CompMoleFlow.6666." + _Index.ToString()).Variable as RealVariable;

                                    string CellName = GetSpreadsheetCellName();
                                    columns.Add(CellName, CompFlow);
                                }
                            }
                            else
                            {
                                // The second reference uses its own component range, in the same
                                // way.
                                for (int index = _Def.SecondRefCStartComp; index <= _Def.SecondRefCEndComp; index++)
                                {
                                    string CName = string.Empty;
                                    CName = P2Objects.P2Component.GetHYSYSCompName(index);

                                    int _Index = index;
                                    RealVariable CompFlow = stream.get_BackDoorVariable(":CompMoleFlow.6666." + _Index.ToString()).Variable as RealVariable;

                                    string CellName = GetSpreadsheetCellName();
                                    columns.Add(CellName, CompFlow);
                                }
                            }

                        }
                    }
                    else if (sourceType.StartsWith("HX"))
                    {
                        // HOCI: the shell-side product temperature, then the tube-side feed
                        // temperature marked to subtract, giving terms like "(A1-A2)". Each
                        // temperature cell is looked up in impCellCol under the stream name plus
                        // "_TEMP", so a cell made earlier here or by
                        // AddPropertyDefineInSpreadsheet for an approach target is reused.
                        if (varName.StartsWith("HOCI"))
                        {
                            ProcessStream strm = null;
                            RealVariable temp = null;
                            HeatExchanger HX = _Flowsheet.Operations["HeatExOpObject"][UID] as HeatExchanger;
                            if (HX == null)
                                return null;
                            strm = HX.ShellSideProduct;
                            if (strm == null)
                                return null;

                            string importCN = string.Empty;
                            if (impCellCol.Keys.Contains(strm.name + "_TEMP"))
                            {
                                importCN = impCellCol[strm.name + "_TEMP"];
                                temp = impVarColl[strm.name + "_TEMP"];
                            }
                            else
                            {
                                importCN = GetSpreadsheetCellName();
                                temp = strm.Temperature;
                                impCellCol.Add(strm.name + "_TEMP", importCN);
                                impVarColl[strm.name + "_TEMP"] = temp;
                            }

                            // A cell name is always set by one of the two branches above, so this
                            // return is only reached with an empty name recorded in impCellCol.
                            if (string.IsNullOrEmpty(importCN))
                                return null;
                            columns.Add(importCN, temp);

                            strm = HX.TubeSideFeed;
                            if (strm == null)
                                return null;

                            importCN = string.Empty;
                            if (impCellCol.Keys.Contains(strm.name + "_TEMP"))
                            {
                                importCN = impCellCol[strm.name + "_TEMP"];
                                temp = impVarColl[strm.name + "_TEMP"];
                            }
                            else
                            {
                                importCN = GetSpreadsheetCellName();
                                temp = strm.Temperature;

                                impCellCol.Add(strm.name + "_TEMP", importCN);
                                impVarColl[strm.name + "_TEMP"] = temp;
                            }

                            if (string.IsNullOrEmpty(importCN))
                                return null;
                            columns.Add("M_" + importCN, temp);
                        }
                        else if (varName.StartsWith("HOCO"))
                        {
                            ProcessStream strm = null;
                            RealVariable temp = null;
                            HeatExchanger HX = _Flowsheet.Operations["HeatExOpObject"][UID] as HeatExchanger;
                            if (HX == null)
                                return null;
                            strm = HX.ShellSideProduct;
                            if (strm == null)
                                return null;

                            string importCN = string.Empty;
                            if (impCellCol.Keys.Contains(strm.name + "_TEMP"))
                            {
                                importCN = impCellCol[strm.name + "_TEMP"];
                                temp = impVarColl[strm.name + "_TEMP"];
                            }
                            else
                            {
                                importCN = GetSpreadsheetCellName();
                                temp = strm.Temperature;
                                impCellCol.Add(strm.name + "_TEMP", importCN);
                                impVarColl[strm.name + "_TEMP"] = temp;
                            }

                            if (string.IsNullOrEmpty(importCN))
                                return null;
                            columns.Add(importCN, temp);

                            strm = HX.TubeSideProduct;
                            if (strm == null)
                                return null;

                            importCN = string.Empty;
                            if (impCellCol.Keys.Contains(strm.name + "_TEMP"))
                            {
                                importCN = impCellCol[strm.name + "_TEMP"];
                                temp = impVarColl[strm.name + "_TEMP"];
                            }
                            else
                            {
                                importCN = GetSpreadsheetCellName();
                                temp = strm.Temperature;
                                impCellCol.Add(strm.name + "_TEMP", importCN);
                                impVarColl[strm.name + "_TEMP"] = temp;
                            }

                            if (string.IsNullOrEmpty(importCN))
                                return null;
                            columns.Add("M_" + importCN, temp);
                        }
                        else if (varName.StartsWith("HICO"))
                        {
                            ProcessStream strm = null;
                            RealVariable temp = null;
                            HeatExchanger HX = _Flowsheet.Operations["HeatExOpObject"][UID] as HeatExchanger;
                            if (HX == null)
                                return null;
                            strm = HX.ShellSideFeed;
                            if (strm == null)
                                return null;

                            string importCN = string.Empty;
                            if (impCellCol.Keys.Contains(strm.name + "_TEMP"))
                            {
                                importCN = impCellCol[strm.name + "_TEMP"];
                                temp = impVarColl[strm.name + "_TEMP"];
                            }
                            else
                            {
                                importCN = GetSpreadsheetCellName();
                                temp = strm.Temperature;
                                impCellCol.Add(strm.name + "_TEMP", importCN);
                                impVarColl[strm.name + "_TEMP"] = temp;
                            }

                            if (string.IsNullOrEmpty(importCN))
                                return null;
                            columns.Add(importCN, temp);

                            strm = HX.TubeSideProduct;
                            if (strm == null)
                                return null;

                            importCN = string.Empty;
                            if (impCellCol.Keys.Contains(strm.name + "_TEMP"))
                            {
                                importCN = impCellCol[strm.name + "_TEMP"];
                                temp = impVarColl[strm.name + "_TEMP"];
                            }
                            else
                            {
                                importCN = GetSpreadsheetCellName();
                                temp = strm.Temperature;
                                impCellCol.Add(strm.name + "_TEMP", importCN);
                                impVarColl[strm.name + "_TEMP"] = temp;
                            }

                            if (string.IsNullOrEmpty(importCN))
                                return null;
                            columns.Add("M_" + importCN, temp);
                        }
                    }
                    else if (sourceType.StartsWith("COLU") && varName.StartsWith("DPCO"))
                    {
                        RealVariable pTop = null;
                        string pTopKey = string.Empty;
                        pTop = GetImpColumnPTopVar(ref pTopKey, UID);
                        if (string.IsNullOrEmpty(pTopKey))
                            return null;
                        columns.Add("M_" + pTopKey, pTop);

                        RealVariable pBottom = null;
                        string pBottomKey = string.Empty;
                        pBottom = GetImpColumnPBottomVar(ref pBottomKey, UID);
                        if (string.IsNullOrEmpty(pBottomKey))
                            return null;
                        columns.Add(pBottomKey, pBottom);
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // A plain variable always gets a new cell, even when impVarColl already held it,
                // so two defines importing the same pressure use two cells.
                InitializeSpreadsheet();
                string CName = GetSpreadsheetCellName();

                columns.Add(CName, var);
            }


            // Both flags are lowered so the next lookup starts clean; _AddSpecialVar is left for
            // the caller, which lowers it after each call.
            _Import = false;
            _ImpVarExist = false;
            return columns;
        }

        /// <summary>
        /// Adds the cell that drives the column's bottom stage pressure when the top pressure is
        /// driven. Its formula is the top formula plus the column pressure drop from the parsed
        /// data, converted to the delta-pressure display unit; the stage index is the stage count
        /// less one per condenser and reboiler. Example: top formula "=A1+5" and a converted drop
        /// of 20 give "=A1+5+20".
        /// </summary>
        private void HandleColumnPTOPDefineWithSpreadsheet(string sText, string flowbasis)
        {
            string _CN = GetSpreadsheetCellName();
            SpreadsheetCell CN = _GlobalDefine.get_Cell(_CN, "");
            
            ColumnOp tower = _Flowsheet.Operations["ColumnOp"][_MainUID] as ColumnOp;
            if (tower == null)
                return;
            BackDoor BDTower = tower as BackDoor;
            int StageNO = (_Data as HySysDataTrans.HYSYSColumn).stageNumber;
            if ((_Data as HySysDataTrans.HYSYSColumn).bCondenserExist)
                StageNO -= 1;
            if ((_Data as HySysDataTrans.HYSYSColumn).bReboilerExist)
                StageNO -= 1;
            string sPath1 = "FlowSht.600/ColumnStage.500." + StageNO.ToString() + ":Pressure.300";
            CN.ExportedVariable = BDTower.get_BackDoorVariable(sPath1).Variable as RealVariable;
            double value = (_Data as HySysDataTrans.HYSYSColumn).ColumnPressureDrop.Value;
            string unit = (_Data as HySysDataTrans.HYSYSColumn).ColumnPressureDrop.Unit;
            DoubleValue DValue = GetSpecValue("DP", value, unit, flowbasis);
            CN.CellText = sText + "+" + DValue.Value.ToString();
        }

        /// <summary>
        /// For a pipe with n segments, segments 1 to n-1 each get a new cell exporting that
        /// segment's variable with the export cell's formula, while the export cell drives segment
        /// 0. Example: 3 segments and formula "=A1*2" add two cells, both "=A1*2". Properties other
        /// than DIAM, LENG and AROU add nothing.
        /// </summary>
        private void HandlePipeSpecialDefineWithSpreadsheet(string defProp, string sText)
        {
            int nSegNum = (_Data as HySysDataTrans.HYSYSPipe).SEGMENTSCOUNT;
            BackDoor pipe = (_Flowsheet.Operations["PipeSegObject"][_MainUID] as PipeSegment) as BackDoor;
            string path = string.Empty;
            if (defProp.StartsWith("DIAM"))
            {
                for (int i = 1; i < nSegNum; i++)
                {
                    string _CN = GetSpreadsheetCellName();
                    SpreadsheetCell CN = _GlobalDefine.get_Cell(_CN, "");
                    path = ":SmallLength.550." + i.ToString();
                    RealVariable var = pipe.get_BackDoorVariable(path).Variable as RealVariable;
                    CN.ExportedVariable = var;
                    CN.CellText = sText;
                }
            }
            else if (defProp.StartsWith("LENG"))
            {
                for (int i = 1; i < nSegNum; i++)
                {
                    string _CN = GetSpreadsheetCellName();
                    SpreadsheetCell CN = _GlobalDefine.get_Cell(_CN, "");
                    path = ":Length.551." + i.ToString();
                    RealVariable var = pipe.get_BackDoorVariable(path).Variable as RealVariable;
                    CN.ExportedVariable = var;
                    CN.CellText = sText;
                }
            }
            else if (defProp.StartsWith("AROU"))
            {
                for (int i = 1; i < nSegNum; i++)
                {
                    string _CN = GetSpreadsheetCellName();
                    SpreadsheetCell CN = _GlobalDefine.get_Cell(_CN, "");
                    path = ":Length.552." + i.ToString();
                    RealVariable var = pipe.get_BackDoorVariable(path).Variable as RealVariable;
                    CN.ExportedVariable = var;
                    CN.CellText = sText;
                }
            }
        }

        /// <summary>
        /// Top pressure of a referenced column for the DPCO form. A cell recorded under "UID_PTOP"
        /// is reused; otherwise a new cell is taken and the variable stored through the indexer, so
        /// an entry left by GetColumnVarGeneral's PTOP case is overwritten instead of causing a
        /// duplicate-key error. The cell name comes back through importCN, which stays empty when
        /// the column data or HYSYS column is missing.
        /// </summary>
        private RealVariable GetImpColumnPTopVar(ref string importCN, string UID)
        {
            RealVariable var = null;

            HySysDataTrans.HYSYSColumn columnData = GetColumnData(UID);
            if (columnData == null)
                return null;

            ColumnOp tower = _Flowsheet.Operations["ColumnOp"][UID] as ColumnOp;
            if (tower == null)
                return null;
            BackDoor BDTower = tower as BackDoor;

            if (impCellCol.Keys.Contains(UID + "_PTOP"))
            {
                importCN = impCellCol[UID + "_PTOP"];
                var = impVarColl[UID + "_PTOP"];
            }
            else
            {
                importCN = GetSpreadsheetCellName();
                if (columnData.bCondenserExist)
                {
                    var = BDTower.get_BackDoorVariable("FlowSht.600/ColumnStage.500.1:Pressure.300").Variable as RealVariable;
                }
                else
                {
                    var = BDTower.get_BackDoorVariable("FlowSht.600/ColumnStage.500.0:Pressure.300").Variable as RealVariable;
                }

                impCellCol.Add(UID + "_PTOP", importCN);
                impVarColl[UID + "_PTOP"] = var;
            }

            return var;
        }

        /// <summary>
        /// Bottom stage pressure of a column. The stage count is taken from that column's data, and
        /// the result is cached under "UID_DPCO".
        /// </summary>
        private RealVariable GetImpColumnPBottomVar(ref string importCN, string UID)
        {
            RealVariable var = null;

            HySysDataTrans.HYSYSColumn columnData = GetColumnData(UID);
            if (columnData == null)
                return null;

            ColumnOp tower = _Flowsheet.Operations["ColumnOp"][UID] as ColumnOp;
            if (tower == null)
                return null;
            BackDoor BDTower = tower as BackDoor;

            if (impCellCol.Keys.Contains(UID + "_DPCO"))
            {
                importCN = impCellCol[UID + "_DPCO"];
                var = impVarColl[UID + "_DPCO"];
            }
            else
            {
                importCN = GetSpreadsheetCellName();

                // Example: 20 stages with a condenser and no reboiler read stage index 19.
                int StageNO1 = columnData.stageNumber;
                if (columnData.bCondenserExist)
                    StageNO1 -= 1;
                if (columnData.bReboilerExist)
                    StageNO1 -= 1;
                string sPath1 = "FlowSht.600/ColumnStage.500." + StageNO1.ToString() + ":Pressure.300";
                var = BDTower.get_BackDoorVariable(sPath1).Variable as RealVariable;

                impCellCol.Add(UID + "_DPCO", importCN);
                impVarColl.Add(UID + "_DPCO", var);
            }

            return var;
        }

        /// <summary>
        /// Converts a constant from its given unit into the current HYSYS display unit for the
        /// property kind. Pressure, top pressure and pressure drop all use the delta-pressure unit,
        /// because the constant is an offset added to a pressure; a temperature is likewise
        /// converted as a difference. Kinds other than PRES, DP, TEMP and DUTY return null.
        /// </summary>
        private DoubleValue GetSpecValue(string sProp, double value, string sUnit, string flowbasis)
        {
            // The kind is cut as property names are elsewhere: "DP(KPA)" becomes "DP" and
            // "PRESSURE" becomes "PRES"; PTOP is then treated as PRES.
            if (sProp.Contains("("))
            {
                sProp = sProp.Substring(0, sProp.IndexOf('('));
            }
            if (sProp.Length > 4)
                sProp = sProp.Substring(0, 4);
            if (sProp == "PTOP")
            {
                sProp = "PRES";
            }
            DoubleValue DValue = null;
            string sExpUnit = string.Empty;
            switch (sProp)
            {
                case "PRES":
                    // Each case converts the value from sUnit with UnitConverter.GetHysysValue and
                    // then to the current display unit GetHysysDisplayUnit reports.
                    DValue = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, value, sUnit);
                    sExpUnit = GetHysysDisplayUnit("DP", flowbasis);
                    DValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.PRESSURE, DValue, sExpUnit);
                    break;
                case "DP":
                    DValue = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, value, sUnit);
                    sExpUnit = GetHysysDisplayUnit(sProp, flowbasis);
                    DValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.PRESSURE, DValue, sExpUnit);
                    break;
                case "TEMP":
                    DValue = UnitConverter.GetHysysValue(UnitClassEnum.Delta, value, sUnit);
                    sExpUnit = GetHysysDisplayUnit(sProp, flowbasis);
                    DValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Delta, DValue, sExpUnit);
                    break;
                case "DUTY":
                    DValue = UnitConverter.GetHysysValue(UnitClassEnum.DUTY, value, sUnit);
                    sExpUnit = GetHysysDisplayUnit(sProp, flowbasis);
                    DValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.DUTY, DValue, sExpUnit);
                    break;
            }
            return DValue;
        }

        /// <summary>
        /// Links same-kind units with a HYSYS Set operation: target = multiplier × source + offset.
        /// A constant added or subtracted is the offset, with its sign, so "minus 5" gives an offset
        /// of -5; a constant multiplied or divided by is already the multiplier. The offset is
        /// converted as a temperature difference for a temperature source, else as a pressure.
        /// </summary>
        private void HandlePropRefToSameObjWithSet(double mulitiVal, string defProp, string flowbasis)
        {
            // The Set is named "Set_" plus the driven UID plus "_DP" whatever the property. Its
            // target comes from GetExportvariable, which also erases zero pressure drops where
            // that getter does so, and its source is the first reference unit's backdoor from
            // GetSourceBD, attached to the Set.
            SetOp set = _Flowsheet.Operations["SetOpObject"].Add("Set_" + _Data.UID + "_DP", "SetOpObject") as SetOp;
            set.TargetVariable = GetExportvariable(_MainUID, _MainType, defProp, flowbasis);
            BackDoor BD = set as BackDoor;
            BackDoor source = GetSourceBD(_Def.FirstRefID, _Def.FirstRefType);
            BD.SendAttachObject(":FlowSheetObject.501", source);
            // For "/" the caller has already inverted the constant, so "/ 4" arrives here as 0.25.
            set.MultiplierValue = mulitiVal;
            string operN = string.IsNullOrEmpty(_Def.OperatorName) ? string.Empty : getOperator(_Def.OperatorName.ToUpper().Trim());
            if (operN == "+" || operN == "-")
            {
                double offsetV = System.Convert.ToDouble(_Def.SecondRefProperty);
                string sUnit = string.Empty;
                if (_Def.FirstRefProperty.Contains('('))
                {
                    sUnit = ParseUtilty.GetParentheses(_Def.FirstRefProperty);
                }
                // No display-unit step here: the offset keeps the unit GetHysysValue returns and
                // is set together with that unit.
                DoubleValue DValue = UnitConverter.GetHysysValue(_Def.FirstRefProperty.ToUpper().StartsWith("TEMP") ? UnitClassEnum.Delta : UnitClassEnum.PRESSURE, offsetV, sUnit);
                set.Offset.SetValue(operN == "-" ? DValue.Value * -1 : DValue.Value, DValue.Unit);
            }
            _Def.bConverted = true;
        }

        /// <summary>
        /// Hands out spreadsheet cells row by row, A1..A20, then B1..B20, and so on to E. Example:
        /// after A20 comes B1. After E20 column E goes on with E21, E22 and so on, and the
        /// spreadsheet grows by a row for each.
        /// </summary>
        private string GetSpreadsheetCellName()
        {
            string name = string.Empty;
            // The row moves down a column until 20; then the letter moves on and the row restarts
            // at 1, except in E, where the row keeps growing. Trace: A20 is followed by B1; E20 is
            // followed by E21, and NumberOfRows becomes 21. _GlobalDefine must exist, since
            // NumberOfRows is read here.
            if (_RowNumber < 20 || _ColumnName == "E")
            {
                _RowNumber++;
                if (_RowNumber > _GlobalDefine.NumberOfRows)
                    _GlobalDefine.NumberOfRows = _RowNumber;
            }
            else
            {
                _RowNumber = 1;
                switch (_ColumnName)
                {
                    case "A":
                        _ColumnName = "B";
                        break;
                    case "B":
                        _ColumnName = "C";
                        break;
                    case "C":
                        _ColumnName = "D";
                        break;
                    case "D":
                        _ColumnName = "E";
                        break;
                    default:
                        break;
                }
            }

            return _ColumnName + _RowNumber.ToString();
        }

        /// <summary>
        /// Backdoor of the unit a Set operation reads from, chosen by the reference's type code in
        /// the same order as GetImportVariable. A mixer source is the product stream of its
        /// inserted valve, null when no valve was added; FLAS and HX use the searches of GetFlashBD
        /// and GetHXBD; an unknown code gives null.
        /// </summary>
        private BackDoor GetSourceBD(string UID, string sourceType)
        {
            BackDoor source = null;
            if (sourceType.ToUpper().Trim().StartsWith("FLAS"))
            {
                source = GetFlashBD(UID);
            }
            else if (sourceType.ToUpper().Trim().StartsWith("MIXE"))
            {
                Valve valve = FindValveNextToMixer(UID);

                if (valve != null)
                {
                    source = valve.AttachedProducts[0] as ProcessStream as BackDoor;
                }
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STRE"))
            {
                source = GetProcessStream(UID) as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PUMP"))
            {
                source = _Flowsheet.Operations["PumpOpObject"][UID] as PumpOp as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("COLU"))
            {
                source = _Flowsheet.Operations["ColumnOp"][UID] as ColumnOp as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PIPE"))
            {
                source = _Flowsheet.Operations["PipeSegObject"][UID] as PipeSegment as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("LNG"))
            {
                source = _Flowsheet.Operations["LngOpObject"][UID] as LngOp as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("HXRI"))
            {
                source = _Flowsheet.Operations["HeatExOpObject"][UID] as HeatExchanger as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("HX"))
            {
                source = GetHXBD(UID);
            }
            else if (sourceType.ToUpper().Trim().StartsWith("VALV"))
            {
                source = _Flowsheet.Operations["ValveOpObject"][UID] as Valve as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("SPLI"))
            {
                source = _Flowsheet.Operations["TeeOpObject"][UID] as TeeOp as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("COMP"))
            {
                source = _Flowsheet.Operations["CompressorObject"][UID] as CompressOp as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("EXPA"))
            {
                source = _Flowsheet.Operations["ExpandOp"][UID] as ExpandOp as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("EQUR"))
            {
                source = _Flowsheet.Operations["EquilibriumReactorOp"][UID] as EquilibriumReactor as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("CONR"))
            {
                source = _Flowsheet.Operations["ConversionReactorOp"][UID] as ConversionReactor as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("GIBB"))
            {
                source = _Flowsheet.Operations["GibbsReactorOp"][UID] as GibbsReactor as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("PLUG"))
            {
                source = _Flowsheet.Operations["PFReactorOp"][UID] as PFReactor as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("CSTR"))
            {
                source = _Flowsheet.Operations["KineticReactorOp"][UID] as KineticReactor as BackDoor;
            }
            else if (sourceType.ToUpper().Trim().StartsWith("STCA"))
            {
                source = _Flowsheet.Operations["FractOpObject"][UID] as FractOp as BackDoor;
            }
            return source;
        }

        /// <summary>
        /// Returns the name of the current display unit for a property kind cut to four letters.
        /// Each listed code maps to a unit conversion set; a code not listed leaves the set null,
        /// so callers must pass a listed code. GetSpecValue passes DP, TEMP and DUTY.
        /// </summary>
        private string GetHysysDisplayUnit(string uType, string flowbasis)
        {
            UnitConversionSetManager Unicv = ((Application)_Flowsheet.Application).UnitConversionSetManager;
            UnitConversionSet unicvSet = null;
            if (uType.Length > 4)
                uType = uType.Substring(0, 4);
            switch (uType)
            {
                case "PRES":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Pressure);
                    break;
                case "DP":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaPressure);
                    break;
                case "CDP":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaPressure);
                    break;
                case "HDP":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaPressure);
                    break;
                case "TEMP":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "DUTY":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Power);
                    break;
                case "EFF":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Cv);
                    break;
                case "EFFI":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Cv);
                    break;
                case "PRAT":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "WORK":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.aspen_HyStar_EnergyFac);
                    break;
                case "PIN":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Pressure);
                    break;
                case "PDES":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Pressure);
                    break;
                case "HEAD":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Length);
                    break;
                case "POLY":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Cv);
                    break;
                case "RPM":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "REFR":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "DIAM":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Length);
                    break;
                case "VAVG":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.VolumeFlow);
                    break;
                case "LENG":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Length);
                    break;
                case "FLOW":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Cv);
                    break;
                case "FRIC":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "AROU":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Length);
                    break;
                case "RROU":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "U":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.aspen_BTU_F_hour_ft2);
                    break;
                case "VMAX":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.VolumeFlow);
                    break;
                case "TAMB":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "REFL":
                    // For flow codes the basis picks the set: M molar, WT mass, LV and GV standard
                    // liquid volume; any other basis leaves it null.
                    if (flowbasis == "M")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.MolarFlow);
                    }
                    else if (flowbasis == "WT")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.MassFlow);
                    }
                    else if (flowbasis == "LV")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.StdLiqVolFlow);
                    }
                    else if (flowbasis == "GV")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.StdLiqVolFlow);
                    }
                    break;
                case "RRAT":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "DPCO":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaPressure);
                    break;
                case "TSRA":
                    if (flowbasis == "M")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.MolarFlow);
                    }
                    else if (flowbasis == "WT")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.MassFlow);
                    }
                    else if (flowbasis == "LV")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.StdLiqVolFlow);
                    }
                    else if (flowbasis == "GV")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.StdLiqVolFlow);
                    }
                    break;
                case "RATE":
                    if (flowbasis == "M")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.MolarFlow);
                    }
                    else if (flowbasis == "WT")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.MassFlow);
                    }
                    else if (flowbasis == "LV")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.StdLiqVolFlow);
                    }
                    else if (flowbasis == "GV")
                    {
                        unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.StdLiqVolFlow);
                    }
                    break;
                case "TSVF":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "TSLF":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "TSTE":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "TSDT":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "CTEM":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "CDTA":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "HOCI":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "HICO":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "HOCO":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "TMIN":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "TOLE":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.Dim);
                    break;
                case "STEM":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "TTEM":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.DeltaT);
                    break;
                case "TDUT":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.aspen_NOX_Winter);
                    break;
                case "VOLU":
                    unicvSet = Unicv.GetUnitConversionSet(UnitConversionType_enum.LiquidVol);
                    break;
                default:
                    break;
            }
            return unicvSet.CurrentDisplayUnit.name;
        }

        #region SetEquipParam

        /// <summary>
        /// Shared driver for unit types without an inserted valve. The driven property is
        /// upper-cased and cut at "(", the flow basis is fixed to molar, and the operator word is
        /// mapped by getOperator. A define linked to a calculator is skipped. No operator means a
        /// straight copy with multiplier 1; "+" and "-" also pass 1, as the constant or second
        /// reference is handled later; "*" and "/" are converted only with a constant and no second
        /// reference ID, "/" passing the inverse.
        /// </summary>
        private void SetEquipParamGeneral()
        {
            string drivenProperty = _Def.MainProperty.ToUpper().Trim();
            string flowbasis = "M";
            if (drivenProperty.Contains('('))
            {
                drivenProperty = drivenProperty.Substring(0, drivenProperty.IndexOf('('));
            }
            string operN = string.Empty;
            if (!string.IsNullOrEmpty(_Def.OperatorName))
                operN = getOperator(_Def.OperatorName.ToUpper().Trim());

            if (_Def.bLinkToCalculator != true)
            {
                if (string.IsNullOrEmpty(operN))
                {
                    AddPropertyDefineInSpreadsheet(1, drivenProperty, string.Empty, flowbasis);
                    return;
                }

                switch (operN)
                {
                    case "+":
                        AddPropertyDefineInSpreadsheet(1, drivenProperty, operN, flowbasis);
                        break;
                    case "-":
                        AddPropertyDefineInSpreadsheet(1, drivenProperty, operN, flowbasis);
                        break;
                    case "*":
                        if (string.IsNullOrEmpty(_Def.SecondRefID) && !string.IsNullOrEmpty(_Def.SecondRefProperty))
                        {
                            double val = System.Convert.ToDouble(_Def.SecondRefProperty);
                            AddPropertyDefineInSpreadsheet(val, drivenProperty, operN, flowbasis);
                        }
                        break;
                    case "/":
                        if (string.IsNullOrEmpty(_Def.SecondRefID) && !string.IsNullOrEmpty(_Def.SecondRefProperty))
                        {
                            double val = System.Convert.ToDouble(_Def.SecondRefProperty);
                            // A constant of 4 gives a multiplier of 0.25; a constant of 0 gives an
                            // infinite double rather than an exception.
                            val = 1 / val;
                            AddPropertyDefineInSpreadsheet(val, drivenProperty, operN, flowbasis);
                        }
                        break;
                    default:
                        break;
                }
            }
            return;
        }

        /// <summary>
        /// Setting mixer parameters
        /// </summary>
        public void SetMixerParam()

        {
            // Mixer defines first insert a valve after the mixer and then add the define through
            // it, with the same operator handling as SetEquipParamGeneral. A calculator-linked
            // define, or "*" or "/" without a constant, inserts nothing; the flow basis passed on
            // is empty.
            string drivenProperty = _Def.MainProperty.ToUpper().Trim();
            if (drivenProperty.Contains('('))
            {
                drivenProperty = drivenProperty.Substring(0, drivenProperty.IndexOf('('));
            }

            string operN = string.Empty;
            if (!string.IsNullOrEmpty(_Def.OperatorName))
                operN = getOperator(_Def.OperatorName.ToUpper().Trim());

            if (_Def.bLinkToCalculator != true)
            {
                if (string.IsNullOrEmpty(operN))
                {
                    AddValveToCorrectMixerOutPressure(1, drivenProperty, string.Empty);
                    return;
                }
                switch (operN)
                {
                    case "+":
                        AddValveToCorrectMixerOutPressure(1, drivenProperty, operN);
                        (_Data as HySysDataTrans.HYSYSMixer).OutletValveAdded = true;
                        break;
                    case "-":
                        AddValveToCorrectMixerOutPressure(1, drivenProperty, operN);
                        (_Data as HySysDataTrans.HYSYSMixer).OutletValveAdded = true;
                        break;
                    case "*":
                        if (string.IsNullOrEmpty(_Def.SecondRefID) && !string.IsNullOrEmpty(_Def.SecondRefProperty))
                        {
                            double val = System.Convert.ToDouble(_Def.SecondRefProperty);
                            AddValveToCorrectMixerOutPressure(val, drivenProperty, operN);
                            (_Data as HySysDataTrans.HYSYSMixer).OutletValveAdded = true;
                        }
                        break;
                    case "/":
                        if (string.IsNullOrEmpty(_Def.SecondRefID) && !string.IsNullOrEmpty(_Def.SecondRefProperty))
                        {
                            double val = System.Convert.ToDouble(_Def.SecondRefProperty);
                            val = 1 / val;
                            AddValveToCorrectMixerOutPressure(val, drivenProperty, operN);
                            (_Data as HySysDataTrans.HYSYSMixer).OutletValveAdded = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Setting flash parameters
        /// </summary>
        public void SetFlashParam()
        {
            // Flash targets may be separators, heaters or valves, since GetFlashVarGeneral
            // searches all three lists.
            SetEquipParamGeneral();
        }
        /// <summary>
        /// Setting pump parameters
        /// </summary>
        public void SetPumpParam()
        {
            // A pump target reaches GetPumpVarGeneral, where a driven outlet pressure erases a
            // zero pump drop.
            SetEquipParamGeneral();
        }
        /// <summary>
        /// Setting valve parameters
        /// </summary>
        public void SetValveParam()
        {
            // A valve target's PRES or DP lookup erases a zero valve drop on this path.
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting splitter parameters
        /// </summary>
        public void SetSplitterParam()

        {
            // Splitter defines insert a valve before the splitter, mirroring SetMixerParam with
            // InletValveAdded.
            string drivenProperty = _Def.MainProperty.ToUpper().Trim();
            if (drivenProperty.Contains('('))
            {
                drivenProperty = drivenProperty.Substring(0, drivenProperty.IndexOf('('));
            }

            string operN = string.Empty;
            if (!string.IsNullOrEmpty(_Def.OperatorName))
                operN = getOperator(_Def.OperatorName.ToUpper().Trim());

            if (_Def.bLinkToCalculator != true)
            {
                if (string.IsNullOrEmpty(operN))
                {
                    AddValveToCorrectSplitterOutPressure(1, drivenProperty, string.Empty);
                    return;
                }
                switch (operN)
                {
                    case "+":
                        AddValveToCorrectSplitterOutPressure(1, drivenProperty, operN);
                        (_Data as HySysDataTrans.HYSYSSplitter).InletValveAdded = true;
                        break;
                    case "-":
                        AddValveToCorrectSplitterOutPressure(1, drivenProperty, operN);
                        (_Data as HySysDataTrans.HYSYSSplitter).InletValveAdded = true;
                        break;
                    case "*":
                        if (string.IsNullOrEmpty(_Def.SecondRefID) && !string.IsNullOrEmpty(_Def.SecondRefProperty))
                        {
                            double val = System.Convert.ToDouble(_Def.SecondRefProperty);
                            AddValveToCorrectSplitterOutPressure(val, drivenProperty, operN);
                            (_Data as HySysDataTrans.HYSYSSplitter).InletValveAdded = true;
                        }
                        break;
                    case "/":
                        if (string.IsNullOrEmpty(_Def.SecondRefID) && !string.IsNullOrEmpty(_Def.SecondRefProperty))
                        {
                            double val = System.Convert.ToDouble(_Def.SecondRefProperty);
                            val = 1 / val;
                            AddValveToCorrectSplitterOutPressure(val, drivenProperty, operN);
                            (_Data as HySysDataTrans.HYSYSSplitter).InletValveAdded = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Setting compressor parameters
        /// </summary>
        public void SetCompressorParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting expander parameters
        /// </summary>
        public void SetExpanderParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting pipe parameters
        /// </summary>
        public void SetPipeParam()
        {
            // A pipe with more than one segment never uses a Set; see bUseSet.
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting column parameters
        /// </summary>
        public void SetColumnParam()
        {
            // A driven column top pressure always goes through cells, with its bottom stage driven
            // as well.
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting heat echanger parameters
        /// </summary>
        public void SetHXParam()
        {
            // One method serves heater, cooler and two-sided exchanger; the type code stored by
            // the constructor routes the lookup.
            SetEquipParamGeneral();
        }

        /// <summary>
        /// The constructor's switch has no mode for this method; like the other wrappers it runs
        /// SetEquipParamGeneral, where the type code picks the getter.
        /// </summary>
        public void SetHXRIGParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Used for mode 12, whose LNG type code sends the driven lookup to GetLNGVarGeneral.
        /// </summary>
        public void SetLNGHXParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting ConvReactor parameters
        /// </summary>
        public void SetConvReactorParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting EquilReactor parameters
        /// </summary>
        public void SetEquilReactorParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting GibbsReactor parameters
        /// </summary>
        public void SetGibbsReactorParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting PFReactor parameters
        /// </summary>
        public void SetPFRReactorParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting CSTReactor parameters
        /// </summary>
        public void SetCSTRReactorParam()
        {
            SetEquipParamGeneral();
        }

        /// <summary>
        /// Setting componentsplitter parameters
        /// </summary>
        public void SetComponentSplitterParam()
        {
            // With _MainType STCA this reaches GetComponentsplitterVarGeneral through
            // GetExportvariable.
            SetEquipParamGeneral();
        }  

        #endregion
    }
}
