/*
 * Polls every notification source on a worker thread and mirrors the result into Items, which the
 * flyout shows. Start sets the poll interval from the settings (in minutes), subscribes to
 * settings changes and runs the first poll at once. Each tick stops the timer, collects
 * notifications, compares them with Items using Notification.Equals, raises NewNotificationsAdded
 * when anything is new, and applies additions and removals through the dispatcher. The timer
 * restarts only after all of that, so polls never overlap and the interval counts from the end of
 * the previous poll.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.GUI.Notifications.Sources;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using MySqlConnector.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications
{
    internal class NotificationFlyoutViewModel : NotifyBase
    {

        /// <summary>
        /// Changed only inside dispatcher callbacks in Timer_Tick, so bound views see each change
        /// on the thread that owns the timer.
        /// </summary>
        public ObservableCollection<Notification> Items { get; } = new ObservableCollection<Notification>();

        /// <summary>
        /// Created in the constructor, so its Dispatcher belongs to the constructing thread; the
        /// worker code uses it to get back to that thread.
        /// </summary>
        private readonly DispatcherTimer timer;

        public NotificationFlyoutViewModel()
        {
            timer = new DispatcherTimer();
        }

        /// <summary>
        /// Raised with the complete fetched list, not only the new entries, and only when at least
        /// one entry is new.
        /// </summary>
        public event LSValueEventHandler<NotificationFlyoutViewModel, List<Notification>> NewNotificationsAdded;

        private bool _IsLoading;
        public bool IsLoading
        {
            get { return _IsLoading; }
            private set { _IsLoading = value; RaisePropertyChanged(nameof(IsLoading)); }
        }

        public IEnumerable<NotificationSource> Sources => NotificationSource.Sources;

        /// <summary>
        /// The interval must be set before the first Timer_Tick, because the tick restarts the
        /// timer with whatever interval it holds.
        /// </summary>
        public void Start()
        {
            timer.Tick += Timer_Tick;
            timer.Interval = TimeSpan.FromMinutes(LocalApplicationSettings.Current.Notification.NotificationCheckTimeout);
            App.SettingsChanged += App_SettingsChanged;
            Timer_Tick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Applies a changed interval at once: the running wait is cancelled and a poll starts now;
        /// the tick restarts the timer with the new interval.
        /// </summary>
        private void App_SettingsChanged(object sender, EventArgs e)
        {
            timer.Interval = TimeSpan.FromMinutes(LocalApplicationSettings.Current.Notification.NotificationCheckTimeout);
            timer.Stop();
            Timer_Tick(sender, e);
        }

        /// <summary>
        /// Sources are queried one after another on the thread pool; an exception ends the loop,
        /// and the entries gathered so far are still returned.
        /// </summary>
        private Task<List<Notification>> GetNotifications()
        {
            return Task.Run(() =>
            {
                List<Notification> items = new List<Notification>();

                try
                {
                    foreach (var source in Sources)
                    {
                        foreach (var item in source.GetNotifications())
                        {
                            items.Add(item);
                        }
                    }
                }
                catch(Exception ex) 
                {
                    // Invoke blocks the worker until the error box is closed, because the box must
                    // be shown on the dispatcher thread.
                    this.timer.Dispatcher.Invoke(() => MetroMessageBox.ShowError(ex, MessageBoxButton.OK, Application.Current.MainWindow));
                }

                return items;
            });
        }

        /// <summary>
        /// Stopping first keeps a slow poll from overlapping the next tick.
        /// </summary>
        private async void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();

            List<Notification> notifications = await GetNotifications();
            List<Notification> toRemove = null;
            List<Notification> toAdd = null;

            // Diff: toRemove starts as a copy of Items and loses every entry that a fetched item
            // matches; unmatched fetched items go to toAdd. With Items {A,B} and fetched {B,C},
            // toRemove is {A} and toAdd is {C}.
            await Task.Run(()=>
            {
                toRemove = new List<Notification>(Items);
                toAdd = new List<Notification>();


                foreach (var item in notifications) 
                {
                    bool foundItem = false;

                    foreach(var old in Items)
                    {
                        if (item.Equals(old))
                        {
                            toRemove.Remove(old);
                            foundItem = true;
                            break;
                        }
                    }

                    if(foundItem == false)
                    {
                        toAdd.Add(item);
                    }
                }
            });

            if(toAdd.IsEmpty() == false)
            {
                NewNotificationsAdded?.Invoke(this, notifications);

                // New entries are appended at Background priority, after the event above has
                // already been raised.
                await timer.Dispatcher.InvokeAsync(() => Items.AddRange(toAdd), DispatcherPriority.Background);
            }

            if (toRemove.IsEmpty() == false)
            {
                await timer.Dispatcher.InvokeAsync(()=>
                {
                    foreach(var item in toRemove) { Items.Remove(item); }
                }, DispatcherPriority.Background);
            }

            // Reached after both updates, so the next interval counts from here.
            timer.Start();
        }

    }
}
