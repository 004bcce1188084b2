/*
 * Wraps a native mercury.ProblemDefinition pointer and forwards settings such as custom sort to
 * MarshaledModule calls on it. Spacing and angle values stay on the managed side. Dispose picks a
 * managed or an unmanaged cleanup step by its flag.
 */
using System;

namespace MercuryManaged
{
    public partial class ProblemDefinitionNET : IDisposable
    {
        /// <summary>
        /// Starts null, so GetDefinition and SetCustomSort hand null onward until it is set.
        /// </summary>
        unsafe mercury.ProblemDefinition* m_pProblemDefinition = null;

        public unsafe mercury.ProblemDefinition* GetDefinition()
        {
            return m_pProblemDefinition;
        }

        public unsafe void SetCustomSort(bool bCustomSort)
        {

            MarshaledModule.mercury_ProblemDefinition_SetCustomSort(m_pProblemDefinition, bCustomSort);
        }



        double shapeSpacing;
        public double ShapeSpacing
        {
            get { return shapeSpacing; }
            set
            {
                shapeSpacing = value;
            }
        }

        double sheetSpacing;
        public double SheetSpacing
        {
            get { return sheetSpacing; }
            set
            {
                sheetSpacing = value;
            }
        }

        double m_nestingAngleInDegrees;
        public double NestingAngleInDegrees
        {
            get { return m_nestingAngleInDegrees; }
            set
            {
                m_nestingAngleInDegrees = value;
            }
        }


        /// <summary>
        /// These public fields are storage separate from the properties above: setting ShapeSpacing
        /// leaves m_ShapeSpacing unchanged, and the reverse.
        /// </summary>
        public double m_SheetSpacing;
        public double m_ShapeSpacing;
        public double m_RequestedPartSpacing;
        public double m_NestingAngleInDegrees;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool bDisposing) 
        {
            // True runs only the managed cleanup and returns; the unmanaged cleanup runs only when
            // bDisposing is false.
            if (bDisposing)
            {
                OnDispose_ManagedResource();
                return;
            }
             
            OnDispose_UnmanagedResource();
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

    }
}
