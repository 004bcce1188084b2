/*
 * Builds and configures a launching order for the CNS nesting engine through SharpWrapper.
 * RegisterProblem must run first: it replaces any existing order, records the problem, part counts
 * and run time, adds sheets and parts, and sets the multiplicity preference, thread limit and
 * message-box behaviour. The later Set and Enable methods change that same order and return
 * silently when no order exists. Stop only raises a flag, and helpers turn computation statuses
 * into text and work with angles.
 */
using System;
using System.Collections.Generic;
using CNSManaged;
using UnitsHelper;

namespace MercuryManaged
{
    public partial class ManagedCNS
    {
        public event NewSolutionDelegate NewSolution;
        public event CNSErrorHandler Error;
        public event Stopped CNSStopped;

        /// <summary>
        /// The order is built in this sequence: delete the old order, create a new one, add sheets
        /// with their edge spacing, add parts with their spacing, then apply preferences.
        /// </summary>
        unsafe public void RegisterProblem(ProblemDefinitionNET problem, double partSpacing, 
			double edgeSpacingLeft, double edgeSpacingRight, double edgeSpacingTop, double edgeSpacingBottom,
			int repeatPreference, int runTime)
        {
            // Only one launching order is kept per instance; the previous native order is deleted
            // before it is replaced.
            if (m_Order != null)
                SharpWrapper.CNS_DeleteLaunchingOrder(m_Order);

            m_Order = SharpWrapper.CNS_NewLaunchingOrder();

            m_Problem = problem;

            m_PartCounts = GeneratePartCounts(problem.GetDefinition());
            m_RunTime = runTime;
            mercury.ProblemDefinition* item = problem.GetDefinition();

            AddSheetsToOrder(item, edgeSpacingLeft, edgeSpacingRight, edgeSpacingTop, edgeSpacingBottom);
            AddPartsToOrder(item, partSpacing);
            // Values 0 to 3 select ignore, small, large and fill-sheet. Any other value leaves the
            // order's preference unset here.
            switch (repeatPreference)
            {
                case 0:
                    SharpWrapper.CNS_SetMultiplicityPreference(this.m_Order, CNS_MultiplicityPreference.kCNS_MultiplicityPreferenceIgnore);
                    break;
                case 1:
                    SharpWrapper.CNS_SetMultiplicityPreference(this.m_Order, CNS_MultiplicityPreference.kCNS_MultiplicityPreferenceSmall);
                    break;
                case 2:
                    SharpWrapper.CNS_SetMultiplicityPreference(this.m_Order, CNS_MultiplicityPreference.kCNS_MultiplicityPreferenceLarge);
                    break;
                case 3:
                    SharpWrapper.CNS_SetMultiplicityPreference(this.m_Order, CNS_MultiplicityPreference.kCNS_MultiplicityPreferenceFillSheet);
                    break;
            }
            // Each order uses m_CpuCount as its local maximum thread count.
            SharpWrapper.CNS_SetLocalMaximumThreads(this.m_Order, (uint)this.m_CpuCount);
            // This call takes no order, so it changes the engine's message-box setting apart from
            // m_Order.
            if (!m_bAllowCNSPopupsOnError)
                SharpWrapper.CNS_EnableMessageBoxAssert(0);
        }

        public void Stop()
        {
            // Only sets m_bStop. Nothing here halts a computation directly; the flag has effect
            // only where it is read.
            m_bStop = true;
        }

        public void SetOutputLog(bool bOutputLog)
        {
            this.m_bOutputLog = bOutputLog;
        }

        unsafe public void SetMaximumDifferentSheetSizes(int maximumDifferentSheetSizes)
        {
            // Called before RegisterProblem, this does nothing instead of failing.
            if (this.m_Order == null)
                return;

            SharpWrapper.CNS_SetNoSheetMixPreference(this.m_Order, (uint)maximumDifferentSheetSizes);
        }

        unsafe public void SetLastSheetFillerStrategy(int strategy)
        {
            if (this.m_Order == null)
                return;

            SharpWrapper.CNS_SetFillLastNestingStrategy(this.m_Order, strategy);

        }

        unsafe public void SetIntelligentMinimizeX()
        {
            if (this.m_Order == null)
                return;

            SharpWrapper.CNS_SetObjective(this.m_Order, CNS_Objective.kCNS_ObjectiveIntelligent);
        }

        unsafe public void EnableShearMode(double shearGap, bool repulseFromSheetEdge)
        {
            if (this.m_Order == null)
                return;

            // Shear mode and repulsion from sheet edges are only switched on here. A false
            // argument leaves repulsion as it already was.
            SharpWrapper.CNS_SetShearMode(this.m_Order, 1);
            if (repulseFromSheetEdge)
                SharpWrapper.CNS_SetShearRepulseFromBorders(this.m_Order, 1);
            SharpWrapper.CNS_SetShearGap(this.m_Order, shearGap);
        }

        /// <summary>
        /// The five bad-part-geometry statuses (double, too small, spacing, start, overlap) break
        /// out of the switch and give the unknown-status text.
        /// </summary>
        private string GetStatusString(CNS_ComputationStatus status)
        {
            switch (status)
            {
                case CNS_ComputationStatus.kCNS_Ok :                return "Ok";
                case CNS_ComputationStatus.kCNS_BadPartGeomAngle:   return "Bad part geometry";
                case CNS_ComputationStatus.kCNS_ProblemTooComplex:  return "Problem too complex";
                case CNS_ComputationStatus.kCNS_CantContactServer:  return "Can't contact server";
                case CNS_ComputationStatus.kCNS_CantGetSolution:    return "Can't get solution";
                case CNS_ComputationStatus.kCNS_BadPartGeomDouble:  break;
                case CNS_ComputationStatus.kCNS_BadPartGeomTooSmall:break;
                case CNS_ComputationStatus.kCNS_BadPartGeomSpacing: break;
                case CNS_ComputationStatus.kCNS_BadPartGeomStart:   break;
                case CNS_ComputationStatus.kCNS_Pending:            return "Pending computation";
                case CNS_ComputationStatus.kCNS_IntermediateResult: return "Intermediate result";
                case CNS_ComputationStatus.kCNS_NotAvailable:       return "Not Available";
                case CNS_ComputationStatus.kCNS_CancelledComputation:    return "Cancelled Computation";
                case CNS_ComputationStatus.kCNS_BadPartGeomOverlap:      break;
                case CNS_ComputationStatus.kCNS_BadSheetGeom:            return "Bad Sheet Geometry";
            }
            return "Unknown computation status";
        }

        private static double CalcStepAngle(double radius, double distFromArc)
        {
            // Returns in radians the angle of a chord whose distance from the arc is distFromArc.
            // For example, radius 10 and distance 5 give 2·acos(0.5) ≈ 2.094. A distance of 0
            // gives 0, and a distance above twice the radius gives NaN.
            double stepAngle = Math.Acos((radius - distFromArc) / radius) * 2;
            return stepAngle;
        }

        private static double AddAngle(double angle, double addAngle)
        {
            // Wraps the sum into [0, 360). For example, 350+20 gives 10, and 10-40 gives 330.
            double angleSum = angle + addAngle;
            if (angleSum < 0)
            {
                while (angleSum < 0)
                    angleSum += 360;
            }
            if (angleSum >= 360)
            {
                while (angleSum >= 360)
                    angleSum -= 360;
            }
            return angleSum;
        }



        ProblemDefinitionNET m_Problem;
        /// <summary>
        /// Native launching order owned by this instance; it is null until RegisterProblem runs.
        /// </summary>
        unsafe CNS_LaunchingOrder* m_Order;
        unsafe CNS_Computation* m_CurrentComputation;

        Dictionary<int, int> m_PartCounts;
        bool m_bError;
        int m_RunTime;

        string m_Login;
        string m_Address;
        int m_CpuCount;
        bool m_bOutputLog;
        bool m_bAllowCNSPopupsOnError;
        bool m_bStop;

    }
}
