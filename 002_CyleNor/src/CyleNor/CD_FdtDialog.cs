namespace CyleNor
{
}
