namespace PriveRo.Data.Api.In
{
}
