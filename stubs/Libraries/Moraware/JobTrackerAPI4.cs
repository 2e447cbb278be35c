// Stand-in for Moraware.JobTrackerAPI4, the job-tracking service's client library, which can't be had:
// the templator only passes its Account and Job objects along in event arguments.
namespace Moraware.JobTrackerAPI4
{
    public class Account
    {
    }

    public class Job
    {
    }
}
