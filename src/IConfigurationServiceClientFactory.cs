/*
 * Creates configuration service clients asynchronously, honouring a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.ConfigManagement.Common
{
    public interface IConfigurationServiceClientFactory
    {
        Task<IConfigurationServiceClient> CreateClientAsync(CancellationToken token);
    }
}
