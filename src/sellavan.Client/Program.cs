/*
 * Starts the Blazor WebAssembly client: Main creates the default host builder, mounts App on the
 * "#app" element, fills the service collection through ConfigureServices, then builds with the
 * loading bar and runs. ConfigureServices takes any service collection and host environment, so a
 * caller can build the same container without Main. It registers authorization with a token-based
 * authentication state provider, two HTTP client setups rooted at the host base address plus
 * "api/", MudBlazor services, and the app's services and view models. Most registrations are
 * scoped; one is a singleton and one is transient.
 */
using System.Net.Http.Json;
using sellavan.Client;
using sellavan.Client.AuthenticationStateProviders;
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;
using MudBlazor.Services;
using Toolbelt.Blazor.Extensions.DependencyInjection;

namespace sellavan.Client;

public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);
        builder.RootComponents.Add<App>("#app");
        ConfigureServices(builder.Services, builder.HostEnvironment);
        // UseLoadingBar is applied to the builder before Build, pairing with the AddLoadingBar
        // options set in ConfigureServices.
        await builder.UseLoadingBar().Build().RunAsync();
    }

    /// <summary>
    /// Every service of the app; the tests register them through here too.
    /// </summary>
    public static void ConfigureServices(IServiceCollection services, IWebAssemblyHostEnvironment hostEnvironment)
    {
        // Named like the host builder, so the registrations read as they do on it.
        var builder = (Services: services, HostEnvironment: hostEnvironment);
        builder.Services.AddLoadingBar(options =>
        {
            options.LoadingBarColor = "#1E88E5";
        });
        // Registers the authorization services that components rely on to evaluate policies
        // against the current authentication state.
        builder.Services.AddAuthorizationCore();
        builder.Services.AddScoped<TokenAuthenticationStateProvider>();
        // The abstract provider resolves to the same scoped TokenAuthenticationStateProvider
        // instance, so code holding the concrete type and code asking for
        // AuthenticationStateProvider share one object; a plain AddScoped of the abstract type
        // would create a second, separate instance.
        builder.Services.AddScoped<AuthenticationStateProvider>(provider => provider.GetRequiredService<TokenAuthenticationStateProvider>());
        builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress + "api/") });
        builder.Services.AddScoped<ILogonService, LogonService>();

        // Consumers obtain this client from IHttpClientFactory by this exact name; unlike the
        // plain HttpClient above, it is hooked into the interceptor.
        builder.Services.AddHttpClient("BackEndServerHttpClient",
                (sp, cl) => {
                    cl.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress + "api/");
                    // Ties the client to the interceptor registered by AddHttpClientInterceptor at
                    // the end of this method.
                    cl.EnableIntercept(sp);
                });

        builder.Services.AddScoped<IDossierService, DossierService>();
        builder.Services.AddScoped<IRepairerService, RepairerService>();
        // As a singleton it lives for the whole app, and it must not take scoped services such as
        // the HttpClient as constructor dependencies.
        builder.Services.AddSingleton<IDossierTypeIconService, DossierTypeIconService>();	

        builder.Services.AddMudServices(config =>
        {
            config.SnackbarConfiguration.PositionClass = Defaults.Classes.Position.BottomLeft;
            // Suppresses showing the same snackbar message again while an identical one is still
            // displayed.
            config.SnackbarConfiguration.PreventDuplicates = true;
            config.SnackbarConfiguration.NewestOnTop = false;
            config.SnackbarConfiguration.ShowCloseIcon = true;
            config.SnackbarConfiguration.SnackbarVariant = Variant.Filled;
        });

        builder.Services.AddScoped<IDossiersCountersViewModel, DossiersCountersViewModel>();
        builder.Services.AddScoped<IDossiersViewModel, DossiersViewModel>();
        builder.Services.AddScoped<IDossierDetailViewModel, DossierDetailViewModel>();
        builder.Services.AddScoped<IStatisticService, StatisticService>();
        builder.Services.AddScoped<IStatisticViewModel, StatisticViewModel>();

        //Bada vehicle selection
        builder.Services.AddScoped<IBadaVehicleService, BadaVehicleService>();
        builder.Services.AddScoped<IBadaVehicleSelectionViewModel, BadaVehicleSelectionViewModel>();
        builder.Services.AddScoped<IWorkOrderAssignmentViewModel, WorkOrderAssignmentViewModel>();
        builder.Services.AddScoped<IDamageEstimatesComparisonViewModel, DamageEstimatesComparisonViewModel>();
        builder.Services.AddScoped<ISearchFleetVehicleViewModel, SearchFleetVehicleViewModel>();

        builder.Services.AddScoped<IFindDossiersState, FindDossiersState>();
        builder.Services.AddScoped<IDossierHistoryInfoComponentViewModel, DossierHistoryInfoComponentViewModel>();
        builder.Services.AddScoped<IDossierForLocationViewModel, DossierForLocationViewModel>();

        builder.Services.AddScoped<ISelectRepairerComponentViewModel, SelectRepairerComponentViewModel>();
        builder.Services.AddScoped<IDossierAttachmentsViewModel, DossierAttachmentsViewModel>();
        builder.Services.AddScoped<IDossierAttachmentsViewModelRepository, DossierAttachmentsViewModelRepository>();
        builder.Services.AddScoped<IDashboardHttpRepository, DashboardHttpRepository>();

        builder.Services.AddScoped<ICreatePartsOrderViewModel, CreatePartsOrderViewModel>();
        builder.Services.AddScoped<IPartsOrderService, PartsOrderService>();
        builder.Services.AddScoped<IPartsOrdersViewModel, PartsOrdersViewModel>();
        builder.Services.AddScoped<IAuctionMessageService, AuctionMessageService>();
        builder.Services.AddScoped<IAuctionMessagesViewModel, AuctionMessagesViewModel>();
        // Transient, so each injection gets its own instance and several message panels keep their
        // own dossier id and message list.
        builder.Services.AddTransient<IAuctionMessageSenderReceiverViewModel, AuctionMessageSenderReceiverViewModel>();
        builder.Services.AddScoped<IClosePartsOrderViewModel, ClosePartsOrderViewModel>();
        builder.Services.AddScoped<IDownloadFileService, DownloadFileService>();
        builder.Services.AddScoped<IVehicleService, VehicleService>();



        builder.Services.AddMudServices();
        builder.Services.AddHttpClientInterceptor();
    }
}
