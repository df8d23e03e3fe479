/*
 * Three small holders pair a WPF Control with a plugin Guid so the host can place it in the status
 * bar, the toolbar or a workflow step. StatusBarPlugin takes both values through its constructor,
 * and ToolbarPlugin is filled through its setters. WorkflowStepControlContainer ties a control to
 * an IWorkflowStep.
 */
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Workflow;
using System;
using System.Windows.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    public class StatusBarPlugin : IStatusBarControl
    {
        public StatusBarPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        public Control Control { get; set; }

        public Guid PluginGuid { get; set; }
    }
    public class ToolbarPlugin : IToolbarControl
    {
        public Control Control { get; set; }

        public Guid PluginGuid { get; set; }
    }
    public class WorkflowStepControlContainer : IWorkflowStepControlContainer
    {
        public Guid PluginGuid { get; private set; }
        public Control Control { get; private set; }
        public IWorkflowStep Step { get; private set; }

        /// <summary>
        /// Keeps the given step and control; the private setters mean neither can be changed from
        /// outside after construction.
        /// </summary>
        public WorkflowStepControlContainer(IWorkflowStep step, Control control)
        {
            Control = control;
            Step = step;
        }
    }
}
