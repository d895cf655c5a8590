/*
 * Carries a one-time code together with its step length and remaining time as a plain settable
 * model.
 */
using System;
using Business.Contract.Model.Authentication;

namespace Business.Model.Authentication
{
    internal class Totp : ITotp
    {
        // Public properties

        public string Code { get; set; } = null!;

        public TimeSpan Step { get; set; }

        public TimeSpan RemainingTime { get; set; }
    }
}
