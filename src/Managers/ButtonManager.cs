/*
 * Registry of buttons keyed by each button's exact runtime type, each flagged mandatory or not.
 * Callers enable or disable one button by type, or disable all non-mandatory buttons at once,
 * optionally sparing some types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModestTree;
using Unity;

namespace Managers
{
    public class ButtonManager
    {
        Dictionary<Type, ButtonWrapper> _commonBtns;
        
        public ButtonManager()
        {
            _commonBtns = new Dictionary<Type, ButtonWrapper>();
        }

        public void Add(CommonBtn btn, bool isMandatory)
        {
           var wrapper = new ButtonWrapper() { commonBtn = btn, isMandatory = isMandatory };
           // Keyed by GetType, so a second button of the same type throws ArgumentException, and a
           // lookup by a base type finds nothing.
           _commonBtns.Add(btn.GetType(), wrapper);
        }

        public void Enable(Type type)
        {
            // An unregistered type yields null, so the call does nothing.
            Get(type)?.Enable();
        }

        public void Disable(Type type)
        {
            Get(type)?.Disable();
        }

        public CommonBtn Get(Type type)
        {
            if (_commonBtns.TryGetValue(type, out var value))
            {
                return value.commonBtn;
            }
            return null;
        }

        public void HideAllTemp()
        {
            _commonBtns.Values.Where(x => x.isMandatory == false).ForEach(x => x.commonBtn.Disable());
        }
        
        public void HideAllTempExcept(params Type[] args)
        {
            // Example: with two non-mandatory buttons, passing typeof(ToolBtn) disables only the
            // one that is not a ToolBtn.
            _commonBtns.Where(x => x.Value.isMandatory == false && !args.Contains(x.Key)).ForEach(x => x.Value.commonBtn.Disable());
        }

        public class ButtonWrapper
        {
            public CommonBtn commonBtn;

            public bool isMandatory = false;
        }
    }
}
