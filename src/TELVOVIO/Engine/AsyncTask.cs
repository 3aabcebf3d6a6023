/*
 * A task contract with separate execute and finalize steps.
 */
using UnityEngine;
using TELVOVIO.Engine;

namespace TELVOVIO.Engine
{
    public interface AsyncTask
    {
        void ExecuteTask();
        void FinalizeTask();
    }
}
