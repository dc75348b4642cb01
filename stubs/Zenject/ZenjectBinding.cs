// Stand-in for Zenject's ZenjectBinding component (Zenject is not served by any registry): a small working replacement.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes { Self, AllInterfaces, AllInterfacesAndSelf }

        public Component[] Components;
        public string Identifier;
        public BindTypes BindType = BindTypes.Self;

        internal void BindInto(DiContainer container)
        {
            if (Components == null)
                return;
            var id = string.IsNullOrEmpty(Identifier) ? null : Identifier;
            foreach (var component in Components)
            {
                if (component == null)
                    throw new ZenjectException($"ZenjectBinding on '{name}' has an empty entry in Components.");
                var contracts = new List<Type>();
                if (BindType != BindTypes.AllInterfaces)
                    contracts.Add(component.GetType());
                if (BindType != BindTypes.Self)
                    contracts.AddRange(component.GetType().GetInterfaces());
                foreach (var contract in contracts)
                    container.BindInstance(contract, id, component);
            }
        }
    }
}
