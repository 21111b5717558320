/*
 * Declares a view-model type whose only member is an empty parameterless constructor, so it holds
 * no state.
 */
using sellavan.Client.Services;
using sellavan.Shared.Models;
using System.Net.Http.Json;

namespace sellavan.Client.ViewModels
{
    public  class SelectSuppliersForPartsOrderViewModel
    {



        public SelectSuppliersForPartsOrderViewModel()
        {

        }



    }
}
