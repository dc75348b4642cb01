using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// States with enter, update and exit callbacks, and links that move to another state when their
/// condition holds. Links are checked in the order they were added; the first that holds wins.
/// </summary>
public class StateMachine
{
    public class State
    {
        public string id;
        public Action OnEnter;
        public Action Update;
        public Action OnExit;

        public State(string id)
        {
            this.id = id;
        }
    }

    private class Link
    {
        public State to;
        public Func<bool> condition;
    }

    public string logName;
    public bool isLoggingEnabled;

    private readonly Dictionary<string, State> _states = new Dictionary<string, State>();
    private readonly Dictionary<string, List<Link>> _links = new Dictionary<string, List<Link>>();
    private State _current;

    public void AddState(State state)
    {
        _states[state.id] = state;
    }

    public void AddLink(string fromId, string toId, Func<bool> condition)
    {
        GetState(fromId);
        if (!_links.TryGetValue(fromId, out var links))
        {
            links = new List<Link>();
            _links.Add(fromId, links);
        }
        links.Add(new Link { to = GetState(toId), condition = condition });
    }

    /// <summary>
    /// Switching to the current state exits and enters it again.
    /// </summary>
    public void SwitchStateTo(State state)
    {
        if (isLoggingEnabled)
            Debug.Log($"{logName}: {(_current != null ? _current.id : "none")} -> {state.id}");

        _current?.OnExit?.Invoke();
        _current = state;
        state.OnEnter?.Invoke();
    }

    public void SwitchStateTo(string id)
    {
        SwitchStateTo(GetState(id));
    }

    public void Update()
    {
        if (_current == null)
            return;

        if (_links.TryGetValue(_current.id, out var links))
        {
            foreach (var link in links)
            {
                if (link.condition())
                {
                    SwitchStateTo(link.to);
                    break;
                }
            }
        }

        _current.Update?.Invoke();
    }

    public State GetCurrState()
    {
        return _current;
    }

    private State GetState(string id)
    {
        if (!_states.TryGetValue(id, out var state))
            throw new ArgumentException($"{logName}: no state '{id}'");
        return state;
    }
}
