/*
 * Abstract base for a symbol slot controller: subclasses start and stop spins as coroutines, show
 * and clear line animations, and report completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// G8 Monster模式的基礎類別

namespace G8
{
    public abstract class SymbolSlotCtrl : MonoBehaviour
    {
        public abstract IEnumerator stopSpin(List<object> symbolList);

        public abstract IEnumerator startSpin();

        public abstract void showAnim(int lineIdx, int count);

        public abstract void destroyAllAnim();

        public abstract bool chkIsFinishAll();
    }
}
