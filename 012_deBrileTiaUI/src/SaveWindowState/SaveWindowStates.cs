using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using de.BrileTia.Core;

namespace de.BrileTia.UI.SaveWindowState
{
    /// <summary>
    /// Saves the state of a window when it closes and restores it when it is shown again: its
    /// position and size, the states of its named elements that have a handler, and additional data
    /// of the window's own. One file per window type, and per the values of
    /// <see cref="FileNameAttributes"/>.
    /// </summary>
    public sealed class SaveWindowStates
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(SaveWindowStates), new PropertyMetadata(false, IsEnabled_Changed));

        private static readonly DependencyProperty HandlerProperty =
            DependencyProperty.RegisterAttached("Handler", typeof(SaveWindowStates), typeof(SaveWindowStates));

        private static readonly object handlersLock = new object();
        private static int handlerAssemblyCount;
        private static List<FrameworkElementHandlerBase> handlers;
        private bool loaded;

        private SaveWindowStates(Window window)
        {
            this.Window = window;
            window.SourceInitialized += (s, e) => this.LoadIfEnabled();
            window.Closing += this.Window_Closing;
        }

        public event LSValueEventHandler<SaveWindowStates, object> AdditionalDataLoadedEvent;

        /// <summary>
        /// Raised before the states are written; the handlers may still change them.
        /// </summary>
        public event LSValueEventHandler<SaveWindowStates, StateObject> PreviewSaveEvent;

        /// <summary>
        /// Folder of the state files; by default the application's folder under the local
        /// application data.
        /// </summary>
        public static string ForceDirectory { get; set; }

        public static ISaveWindowStatesSerializer Serializer { get; set; } = new XMLSaveWindowStatesSerializer();

        public object[] FileNameAttributes { get; set; }

        /// <summary>
        /// The states read for the window, or those being saved; null before the window loaded
        /// them.
        /// </summary>
        public StateObject States { get; private set; }

        public Window Window { get; }

        private string FilePath
        {
            get
            {
                string directory = ForceDirectory ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Assembly.GetEntryAssembly()?.GetName().Name ?? "LSDOTNETUI");
                string name = string.Join("_", new object[] { this.Window.GetType().FullName }.Concat(this.FileNameAttributes ?? new object[0]));
                name = string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
                return Path.Combine(directory, "WindowStates", name + Serializer.FileExtension);
            }
        }

        public static bool GetIsEnabled(DependencyObject obj) => (bool)obj.GetValue(IsEnabledProperty);

        /// <summary>
        /// The state handler of the window, created on first request; with enable, saving is also
        /// switched on for the window.
        /// </summary>
        public static SaveWindowStates GetSaveWindowStates(Window window, bool enable = false)
        {
            var result = (SaveWindowStates)window.GetValue(HandlerProperty);
            if (result == null)
            {
                result = new SaveWindowStates(window);
                window.SetValue(HandlerProperty, result);
            }
            if (enable)
            {
                SetIsEnabled(window, true);
            }
            return result;
        }

        public static void SetIsEnabled(DependencyObject obj, bool value) => obj.SetValue(IsEnabledProperty, value);

        private static FrameworkElementHandlerBase FindHandler(Type elementType)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            lock (handlersLock)
            {
                // Searched again whenever more assemblies are loaded, as they may bring handlers.
                if (handlers == null || handlerAssemblyCount != assemblies.Length)
                {
                    string ownName = typeof(SaveWindowStates).Assembly.GetName().Name;
                    handlers = assemblies.Where(a => a.GetName().Name == ownName || a.GetReferencedAssemblies().Any(r => r.Name == ownName))
                                         .SelectMany(a =>
                                         {
                                             try
                                             {
                                                 return a.GetTypes();
                                             }
                                             catch (ReflectionTypeLoadException ex)
                                             {
                                                 return ex.Types.Where(t => t != null).ToArray();
                                             }
                                         })
                                         .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(FrameworkElementHandlerBase).IsAssignableFrom(t))
                                         .Select(t => (FrameworkElementHandlerBase)Activator.CreateInstance(t, true))
                                         .ToList();
                    handlerAssemblyCount = assemblies.Length;
                    foreach (var handler in handlers.Where(h => !XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Contains(h.StateType)))
                    {
                        XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Add(handler.StateType);
                    }
                }
                // The handler of the most derived type wins.
                return handlers.Where(h => h.ElementType.IsAssignableFrom(elementType))
                               .OrderByDescending(h => handlers.Count(o => o.ElementType.IsAssignableFrom(h.ElementType)))
                               .FirstOrDefault();
            }
        }

        private static void IsEnabled_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Window window && (bool)e.NewValue)
            {
                var states = GetSaveWindowStates(window);
                // Before the window has its handle the states are read when it gets it; later ones
                // after the current work, so that the caller can still add its event handlers.
                if (new WindowInteropHelper(window).Handle != IntPtr.Zero)
                {
                    window.Dispatcher.BeginInvoke(new Action(states.LoadIfEnabled));
                }
            }
        }

        /// <summary>
        /// The window and its named elements, by name.
        /// </summary>
        private IEnumerable<KeyValuePair<string, FrameworkElement>> GetElements()
        {
            yield return new KeyValuePair<string, FrameworkElement>(string.Empty, this.Window);
            if (NameScope.GetNameScope(this.Window) is IEnumerable<KeyValuePair<string, object>> names)
            {
                foreach (var name in names.ToList())
                {
                    if (name.Value is FrameworkElement element && element != this.Window)
                    {
                        yield return new KeyValuePair<string, FrameworkElement>(name.Key, element);
                    }
                }
            }
        }

        private void LoadIfEnabled()
        {
            if (this.loaded || !GetIsEnabled(this.Window))
            {
                return;
            }
            this.loaded = true;
            try
            {
                if (!File.Exists(this.FilePath))
                {
                    this.States = new StateObject();
                    return;
                }
                FindHandler(typeof(Window));
                using (var stream = File.OpenRead(this.FilePath))
                {
                    this.States = Serializer.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                // Window states are a convenience: unreadable ones are dropped.
                Trace.TraceWarning("Window states of " + this.Window.GetType().FullName + " not read: " + ex.Message);
                this.States = new StateObject();
                return;
            }
            var elements = this.GetElements().ToDictionary(p => p.Key, p => p.Value);
            foreach (var state in this.States.Elements.Where(s => s != null))
            {
                if (elements.TryGetValue(state.Name ?? string.Empty, out var element) && FindHandler(element.GetType()) is FrameworkElementHandlerBase handler && handler.StateType.IsInstanceOfType(state))
                {
                    handler.RestoreState(element, state);
                }
            }
            this.AdditionalDataLoadedEvent?.Invoke(this, new LSGenericEventArgs<object>(this.States.Additional));
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!GetIsEnabled(this.Window))
            {
                return;
            }
            var states = this.States ?? new StateObject();
            states.Elements = new List<StateElement>();
            foreach (var element in this.GetElements())
            {
                var state = FindHandler(element.Value.GetType())?.GetState(element.Value);
                if (state != null)
                {
                    state.Name = element.Key;
                    states.Elements.Add(state);
                }
            }
            this.States = states;
            this.PreviewSaveEvent?.Invoke(this, new LSGenericEventArgs<StateObject>(states));
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(this.FilePath));
                using (var stream = File.Create(this.FilePath))
                {
                    Serializer.Serialize(stream, states);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Window states of " + this.Window.GetType().FullName + " not saved: " + ex.Message);
            }
        }
    }
}
