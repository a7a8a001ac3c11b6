/*
 * Pauses and resumes the HYSYS solver through one back-door variable on a flowsheet. HoldOnSolver
 * keeps the back door and variable in static fields and sets the variable to 1; ActivateSolver
 * must come after it, sets 0 and releases both.
 */
using System;
using Common;
using HYSYSObjects;
using Aspentech.HYSYS;

namespace HYSYSHelper
{
   public static class HYSYSHelperCommonFunctions
    {
        /// <summary>
        /// Shared between the two methods; a second HoldOnSolver call replaces both fields.
        /// </summary>
        static BackDoor fsBD;
        static InternalRealVariable solver;
       public static void HoldOnSolver(Flowsheet Flowsht)
       {
           fsBD = Flowsht as BackDoor;
           solver = fsBD.get_BackDoorVariable("SolverObject.400:Attribute.300").Variable as InternalRealVariable; //hold on solver
           solver.Value = 1;

          
       }//HoldOnSolver

       public static void ActivateSolver()
       {
           // Throws a NullReferenceException if HoldOnSolver has not run first, because solver is
           // still null.
           solver.Value = 0;
           CleanResource.ReleaseComObjectHelper(fsBD, false);
           CleanResource.ReleaseComObjectHelper(solver, false);
       }//ActivateSolver
       
    }//End of the class definition

    }//End of the namespace
